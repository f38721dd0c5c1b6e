using System.Windows.Forms;

namespace IxroRo
{
	public class ToolStripSimple : ToolStrip
	{
		public ToolStripSimple()
		{
			InitializeComponent();

			// Adds rendering styles for smoothness
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			// With UserPaint and OptimizedDoubleBuffer, painting happens in one buffered pass with
			// no separate background erase, which stops flicker.
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is created only in InitializeComponent and is disposed here with the
			// control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
