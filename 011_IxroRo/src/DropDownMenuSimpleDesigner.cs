/*
 * Design-time support for the Flow panel controls. Each designer turns off drag-and-drop when it
 * is constructed. FlowPanelDesigner forwards left-button releases to the control's
 * SimulateMouseClick. The other two register the controls' inner panels with EnableDesignMode so
 * they can be edited as named child components.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace IxroRo
{
	internal class FlowPanelDesigner : ScrollableControlDesigner
    {
		private FlowPanelDesigner() : base()
        {
			EnableDragDrop(false);
        }
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			const int WM_LBUTTONUP = 0x202;
			switch (m.Msg)
			{
				case WM_LBUTTONUP:
					// For WM_LBUTTONUP, the low 16 bits of LParam hold the x coordinate and the
					// bits above them hold y, both relative to the control's client area.
					int ptr = m.LParam.ToInt32();
					int x = ptr & 0xFFFF;
					int y = ptr >> 16;
					// A control can receive the click twice, once through a FlowHeaderPanel parent
					// and once as a FlowPanel itself. base.WndProc still runs afterwards, so
					// normal designer handling is kept.
					if (Control.Parent is FlowHeaderPanel)
						((FlowHeaderPanel)Control.Parent).SimulateMouseClick(Control, x, y);
					if (Control is FlowPanel)
						((FlowPanel)Control).SimulateMouseClick(Control, x, y);
					base.WndProc(ref m);
					return;
				default:
					base.WndProc(ref m);
					return;
			}
		}
    
    }
    internal class FlowHeaderPanelDesigner : ScrollableControlDesigner
    {
        private FlowHeaderPanelDesigner() : base()
        {
			EnableDragDrop(false);
        }
        /**************************************************************
         *   We Need to catch the initialization event to enable
         *   control creation and event handling.
         **************************************************************/
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            if (Control is FlowHeaderPanel)
            {
                FlowHeaderPanel headerPanelComponent = component as FlowHeaderPanel;
                // EnableDesignMode exposes each inner panel under its Name, so controls can be
                // placed onto it in the designer.
                EnableDesignMode(headerPanelComponent.PanelHeader, headerPanelComponent.PanelHeader.Name);
                EnableDesignMode(headerPanelComponent.PanelMain, headerPanelComponent.PanelMain.Name);
            }
            else if (Control is FlowHeaderMultiPanel)
            {
                FlowHeaderMultiPanel headerMultiPanelComponent = component as FlowHeaderMultiPanel;
                EnableDesignMode(headerMultiPanelComponent.PanelHeader, headerMultiPanelComponent.PanelHeader.Name);
                EnableDesignMode(headerMultiPanelComponent.PanelMain, headerMultiPanelComponent.PanelMain.Name);
            }
        }
    }
	internal class FlowScrollPanelDesigner : ScrollableControlDesigner
	{
		private FlowScrollPanelDesigner() : base()
		{
			EnableDragDrop(false);
		}
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			if (Control is FlowScrollPanel)
			{
				FlowScrollPanel headerPanelComponent = component as FlowScrollPanel;
				// Only PanelMain is exposed for design, under its own Name.
				EnableDesignMode(headerPanelComponent.PanelMain, headerPanelComponent.PanelMain.Name);
			}
		}
	}
}
