using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// This class is a normal key, but has an increment property that is accessed with
	/// fieldinfo:Increment in the keyboard.  It is used to implement such keys as the
	/// arrows on keypad keyboards.
	/// </summary>
	public class KeyButtonIncrement : KeyButton
	{
		/// <summary>
		/// Created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

		double increment = 1;

		/// <summary>
		/// Instantiate one of these KeyButtonIncrement objects with an increment of one unit.
		/// </summary>
		public KeyButtonIncrement() :
			base() {

			// The default of one matches the DefaultValue(1.0) attribute on Increment, so the
			// designer leaves it out of serialization.
			InitializeIncrementButton( 1 );
		}

		/// <summary>
		/// Instantiate one of these KeyButtonIncrement objects with an increment of a user specified amount.
		/// </summary>
		public KeyButtonIncrement( double increment ) :
			base() {

			InitializeIncrementButton( increment );
		}

		/// <summary>
		/// This private function is the common constructor for the KeyButtonIncrement objects.
		/// </summary>
		private void InitializeIncrementButton( double increment ) {
			InitializeComponent();
			this.increment = increment;

			SetStyle( ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
			SetStyle( ControlStyles.SupportsTransparentBackColor, true );
		}
		/// <summary>
		/// Gets or sets the increment value associated with this KeyButtonIncrement.
		/// </summary>
		/// <value>The amount to increment or decrement, depending on the buttons function.</value>
		[DefaultValue( 1.0 )]
		public double Increment {
			set { increment = value; }
			get { return increment; }
		}

		/// <summary>
		/// Defaults to left and right arrow images. Changing it refreshes the images through the
		/// Function setter.
		/// </summary>
		bool leftRight = true;
		/// <summary>
		/// Gets or sets the image of the button.  True use left-right arrow icons, false use up-down arrows.
		/// </summary>
		[DefaultValue( true )]
		public bool LeftRight {
			set {
				leftRight = value;
				// The current function is assigned again so its images are reloaded for the new
				// orientation.
				Function = function;
			}
			get {
				return leftRight;
			}
		}

		/// <summary>
		/// Gets or sets the Function associated with this KeyButtonIncrement.
		/// </summary>
		/// <value>The Function to be applied to the destination control.</value>
		public override KeyButtonFunction Function {
			set {
				function = value;
				// Only the two increment functions pick their images here. For these the base
				// setter is not run and only the field is stored. Every other function is handled
				// by KeyButton.
				switch ( function ) {
					case KeyButtonFunction.IncrementUp:
						if ( leftRight ) {
							BackgroundImage = Properties.Resources.spinButtonRight_Off;
							BackgroundImageDown = Properties.Resources.spinButtonRight_On;
						}
						else {
							BackgroundImage = Properties.Resources.NumPad_spinButtonUp_Off;
							BackgroundImageDown = Properties.Resources.NumPad_spinButtonUp_On;
						}
						break;
					case KeyButtonFunction.IncrementDown:
						if ( leftRight ) {
							BackgroundImage = Properties.Resources.spinButtonLeft_Off;
							BackgroundImageDown = Properties.Resources.spinButtonLeft_On;
						}
						else {
							BackgroundImage = Properties.Resources.NumPad_spinButtonDown_Off;
							BackgroundImageDown = Properties.Resources.NumPad_spinButtonDown_On;
						}
						break;
					default:
						base.Function = value;
						break;
				}
			}
			get {
				return function;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
	}
}
