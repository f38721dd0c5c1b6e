/*
 * Holds a set of appearance settings: header and panel colours, margins, expand-button size,
 * alignment and colours, corner radius, header height and expand/collapse time. Changes are
 * announced through one PropertyChanged event. Every setter except HeaderBackgroundImage stores
 * its value and then calls OnPropertyChanged, which stays silent while AppMode.InitalizingUI is
 * set, so setup at start-up raises no events. The copy constructor writes the fields directly, so
 * building a copy never fires the event, and the copy starts with no subscribers.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxroRo
{
    public class FlowPanelAppearance : Component
    {
        private System.ComponentModel.IContainer components = null;
        private int panelCollapseTime = 250;
        private int roundedRectRadius = 1;
        private bool showHeaderLineWhenExpanded = true;
        private Alignment buttonAlignment = Alignment.Right;
        /// <summary>
        /// Padding order is left, top, right, bottom, so by default there are 3 px above the button
        /// and 6 px to its right.
        /// </summary>
        private Padding buttonMargin = new Padding(0, 3, 6, 0);
        private Color expandButtonBorderColor = Color.DarkGray;
        private Color expandButtonForeColor = Color.DarkBlue;
        private Color expandButtonBackColor = Color.WhiteSmoke;
        private Color panelColor = SystemColors.ControlLight;
        private ExpandButtonSize expandButtonSize = ExpandButtonSize.Small;
        private Color borderColor = Color.Black;
        private Color lineColor = Color.LightGray;
        private Padding headerMargin = new Padding(3, 0, 0, 0);
        private int headerHeight = 20;
        private Color headerColor = SystemColors.ControlLight;

        public FlowPanelAppearance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container makes the container dispose this component together with
        /// its other members.
        /// </summary>
        public FlowPanelAppearance(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Reads mostly through the public getters. ButtonBorderColor needs no separate copy
        /// because it shares expandButtonBorderColor. HeaderBackgroundImage is not copied, so the
        /// copy starts without one.
        /// </summary>
        public FlowPanelAppearance(FlowPanelAppearance appearance)
        {
            InitializeComponent();
            roundedRectRadius = appearance.RoundedRectRadius;
            headerHeight = appearance.HeaderHeight;
            panelCollapseTime = appearance.PanelExpandCollapseTime;
            showHeaderLineWhenExpanded = appearance.showHeaderLineWhenExpanded;
            expandButtonBorderColor = appearance.ExpandButtonBorderColor;
            expandButtonForeColor = appearance.ExpandButtonForeColor;
            expandButtonBackColor = appearance.expandButtonBackColor;
            headerColor = appearance.HeaderColor;
            panelColor = appearance.PanelColor;
            expandButtonSize = appearance.ExpandButtonSize;
            buttonAlignment = appearance.ButtonAlignment;
            borderColor = appearance.BorderColor;
            lineColor = appearance.LineColor;
            buttonMargin = appearance.ButtonMargin;
            headerMargin = appearance.HeaderMargin;
        }

        public Padding HeaderMargin
        {
            get { return headerMargin; }
            set { headerMargin = value; OnPropertyChanged(); }
        }

        Image headerBackgroundImage = null;
        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged event.
        /// </summary>
        public Image HeaderBackgroundImage
        {
            get
            {
                return headerBackgroundImage;
            }
            set
            {
                headerBackgroundImage = value;
            }
        }

        public bool ShowHeaderLineWhenExpanded
        {
            get { return showHeaderLineWhenExpanded; }
            set {showHeaderLineWhenExpanded = value; OnPropertyChanged(); }
        }

        public Alignment ButtonAlignment
        {
            get { return buttonAlignment; }
            set { buttonAlignment = value; OnPropertyChanged(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; OnPropertyChanged(); }
        }

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; OnPropertyChanged(); }
        }

        public Color HeaderColor
        {
            get { return headerColor; }
            set { headerColor = value; OnPropertyChanged(); }
        }

        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Reads and writes the same field as ExpandButtonBorderColor, so the two properties always
        /// hold one value.
        /// </summary>
        public Color ButtonBorderColor
        {
            get { return expandButtonBorderColor; }
            set { expandButtonBorderColor = value; OnPropertyChanged(); }
        }

        public ExpandButtonSize ExpandButtonSize
        {
            get { return expandButtonSize; }
            set { expandButtonSize = value; OnPropertyChanged(); }
        }

        public Padding ButtonMargin
        {
            get { return buttonMargin; }
            set { buttonMargin = value; OnPropertyChanged(); }
        }

        public Color ExpandButtonForeColor
        {
            get { return expandButtonForeColor; }
            set { expandButtonForeColor = value; OnPropertyChanged(); }
        }

        public Color ExpandButtonBackColor
        {
            get { return expandButtonBackColor; }
            set { expandButtonBackColor = value; OnPropertyChanged(); }
        }

        public Color ExpandButtonBorderColor
        {
            get { return expandButtonBorderColor; }
            set { expandButtonBorderColor = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// No setter validates its input, so negative times, radii or heights are stored exactly as
        /// given.
        /// </summary>
        public int PanelExpandCollapseTime
        {
            get { return panelCollapseTime; }
            set { panelCollapseTime = value; OnPropertyChanged(); }
        }

        public int RoundedRectRadius
        {
            get { return roundedRectRadius; }
            set { roundedRectRadius = value; OnPropertyChanged(); }
        }

        public int HeaderHeight
        {
            get { return headerHeight; }
            set { headerHeight = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Raises PropertyChanged with empty EventArgs, so handlers get no hint of which setting
        /// changed and must re-read whatever they use. While AppMode.InitalizingUI is true, the new
        /// value is stored but not announced.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (AppMode.InitalizingUI)
                return;
            if (PropertyChanged != null)
                PropertyChanged(this, new EventArgs());
        }

        public event EventHandler PropertyChanged;

        /// <summary>
        /// The inner container is disposed only on an explicit Dispose call; during finalisation
        /// only the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
