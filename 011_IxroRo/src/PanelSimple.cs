using System.Windows.Forms;

namespace IxroRo
{
	public class PanelSimple : Panel
	{
		public PanelSimple()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
	}
}
