/*
 * Holds the visual settings of a slider control as a designer-hostable Component: tick marks,
 * focus rectangle, drop-down menu, numeric text box, margins, colors, thumb images and reset menu
 * text. Each property setter stores its value and calls OnPropertyChanged. That raises
 * PropertyChanged unless AppMode.InitalizingUI is set, so a consumer can redraw after each change
 * but not during UI setup. Setters do not compare with the old value, so assigning the same value
 * still raises the event.
 */
using IxroRo.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class SliderControlAppearance : Component
    {
        #region Member declarations

        private IContainer components;

        private bool showTickMarks = true;
        private bool showFocusRect = true;
        private bool showDropDownMenu = true;
        private bool showTextBox = true;
        private bool showTextBoxBorder = true;
        /// <summary>
        /// Dispose releases whichever font this field holds at that time. Assigning NumericTextFont
        /// replaces the font without disposing the previous one, and the assigned font is then
        /// disposed here in its place.
        /// </summary>
        private Font numericTextFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        private int numericTextBoxWidth = 25;
        /// <summary>
        /// Both thumb images start from the same resource property and are not disposed by this
        /// class.
        /// </summary>
        private Image sliderButton = Resources.SliderButtonImage;
        private Image sliderButton2 = Resources.SliderButtonImage;
        private string menuItemResetText = Resources.Reset;

        private Color ticsMarkColor = Color.DarkGray;
        private Color textBoxColor = SystemColors.Window;
        private Color textBoxBorderColor = Color.SteelBlue;
        private Color sliderUpperBorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
        private Color sliderBackgroundColor = SystemColors.ControlLight;
        private Color sliderLowerBorderColor = System.Drawing.Color.FromArgb(250, 250, 250);

        /// <summary>
        /// Padding order is left, top, right, bottom. The title keeps 5 pixels on its right, and
        /// the numeric box keeps 10 on its left and 3 above and below.
        /// </summary>
        private Padding titleMargin = new Padding(0, 0, 5, 0);
        private Padding numericTextBoxMargin = new Padding(10, 3, 0, 3);
        private Padding sliderMargin = new Padding(3);
        private Padding dropDownMenuMargin = new Padding(3);

        #endregion Member declarations



        public event EventHandler PropertyChanged;

        #region Constructor and Dispose

        public SliderControlAppearance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to container lets the container dispose this component along with its
        /// other members.
        /// </summary>
        public SliderControlAppearance(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// components is always created in InitializeComponent, so an explicit dispose releases the
        /// font together with the container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                numericTextFont.Dispose();
                components.Dispose();
            }

            base.Dispose(
            disposing
            );
        }

        #endregion Constructor and Dispose

        /// <summary>
        /// Events are suppressed while AppMode.InitalizingUI is true, and nothing here queues them
        /// for later, so changes made during setup go unreported.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (AppMode.InitalizingUI)
                return;

            if (PropertyChanged != null)
                PropertyChanged(this, new EventArgs());
        }

        #region Properties

        /// <summary>
        /// Any int is stored as given.
        /// </summary>
        public int NumericTextBoxWidth
        {
            get { return numericTextBoxWidth; }
            set { numericTextBoxWidth = value; OnPropertyChanged(); }
        }

        public Image SliderButton
        {
            get { return sliderButton; }
            set { sliderButton = value; OnPropertyChanged(); }
        }

        public Image SliderButton2
        {
            get { return sliderButton2; }
            set { sliderButton2 = value; OnPropertyChanged(); }
        }

        public Padding TitleMargin
        {
            get { return titleMargin; }
            set { titleMargin = value; OnPropertyChanged(); }
        }

        public Padding DropDownMenuMargin
        {
            get { return dropDownMenuMargin; }
            set { dropDownMenuMargin = value; OnPropertyChanged(); }
        }

        public Padding NumericTextBoxMargin
        {
            get { return numericTextBoxMargin; }
            set { numericTextBoxMargin = value; OnPropertyChanged(); }
        }

        public Padding SliderMargin
        {
            get { return sliderMargin; }
            set { sliderMargin = value; OnPropertyChanged(); }
        }

        public bool ShowTickMarks
        {
            get { return showTickMarks; }
            set { showTickMarks = value; OnPropertyChanged(); }
        }

        public bool ShowFocusRect
        {
            get { return showFocusRect; }
            set { showFocusRect = value; OnPropertyChanged(); }
        }

        public Color TicsMarkColor
        {
            get { return ticsMarkColor; }
            set { ticsMarkColor = value; OnPropertyChanged(); }
        }

        public Font NumericTextFont
        {
            get { return numericTextFont; }
            set { numericTextFont = value; OnPropertyChanged(); }
        }

        public bool ShowTextBox
        {
            get { return showTextBox; }
            set { showTextBox = value; OnPropertyChanged(); }
        }

        public bool ShowTextBoxBorder
        {
            get { return showTextBoxBorder; }
            set { showTextBoxBorder = value; OnPropertyChanged(); }
        }

        public Color TextBoxBorderColor
        {
            get { return textBoxBorderColor; }
            set { textBoxBorderColor = value; OnPropertyChanged(); }
        }

        public Color TextBoxColor
        {
            get { return textBoxColor; }
            set { textBoxColor = value; OnPropertyChanged(); }
        }

        public Color SliderBackgroundColor
        {
            get { return sliderBackgroundColor; }
            set { sliderBackgroundColor = value; OnPropertyChanged(); }
        }

        public Color SliderUpperBorderColor
        {
            get { return sliderUpperBorderColor; }
            set { sliderUpperBorderColor = value; OnPropertyChanged(); }
        }

        public Color SliderLowerBorderColor
        {
            get { return sliderLowerBorderColor; }
            set { sliderLowerBorderColor = value; OnPropertyChanged(); }
        }

        public bool ShowDropDownMenu
        {
            get { return showDropDownMenu; }
            set { showDropDownMenu = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Localizable makes the Forms designer store this text in per-culture resources; the
        /// default comes from Resources.Reset.
        /// </summary>
        [Localizable(true)]
        public string MenuItemResetText
        {
            get { return menuItemResetText; }
            set { menuItemResetText = value; OnPropertyChanged(); }
        }

        #endregion Properties
    }
}
