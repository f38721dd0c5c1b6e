/*
 * A TableLayoutPanel with double-buffered painting that redraws fully on resize and skips layout
 * while AppMode.InitalizingUI is set.
 */
using System.Windows.Forms;

namespace IxroRo {
	public class TableLayoutPanelSimple : TableLayoutPanel {
        public TableLayoutPanelSimple() {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
	    }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // A skipped layout is dropped rather than queued, so another layout call is needed
            // afterward.
            if (AppMode.InitalizingUI)
            {
                return;
            }
            base.OnLayout(levent);
        }

    }
}
