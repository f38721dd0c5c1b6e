using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Label that draws its disabled text in ForeColorDisabled instead of the greyed system colour.
	/// </summary>
	public class LabelSimple : Label
	{
		private Color foreColorDisabled = Color.Black;

		public LabelSimple()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		[DefaultValue(typeof(Color), "Black")]
		[Category("Appearance")]
		[Description("TextColor of disabled label")]
		public Color ForeColorDisabled
		{
			get { return this.foreColorDisabled; }
			set { this.foreColorDisabled = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Enabled)
			{
				base.OnPaint(e);
				return;
			}
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColorDisabled,
				ControlHelper.ContentAlignmentToTextFormatFlags(this.TextAlign) | TextFormatFlags.EndEllipsis);
		}
	}
}
