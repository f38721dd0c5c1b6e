/*
 * A hand-drawn text control that resizes itself to the measured size of its text whenever the text
 * or font changes. It draws a focus rectangle while focused and uses ForeColorDisabled instead of
 * ForeColor when disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace IxroRo
{
	public class HeaderTextControl : Control
	{
		private Color foreColorDisabled = Color.Black;

		public HeaderTextControl()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		#region Public Properties

		[DefaultValue(typeof(Color), "Black")]
		[Category("Appearance")]
		[Description("TextColor of disabled label")]
		public Color ForeColorDisabled
		{
			get
			{
				return this.foreColorDisabled;
			}
			set
			{
				this.foreColorDisabled = value;
			}
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Repaints so the focus rectangle is drawn when focus arrives and erased in OnLostFocus.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{	
			base.OnLostFocus(e);
			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// The control always matches its measured text; FlowHeaderPanel relies on this size
			// when centring the label in the header.
			Size = TextRenderer.MeasureText(Text, Font);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Size = TextRenderer.MeasureText(Text, Font);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Focused)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
			}	
			// Text is drawn from the top-left corner over the focus rectangle, using the disabled
			// colour when Enabled is false.
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Point(0, 0), this.Enabled?this.ForeColor:this.ForeColorDisabled, this.BackColor, TextFormatFlags.Default);
		}

		#endregion
	}
}
