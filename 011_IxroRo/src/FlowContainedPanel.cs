using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// One of the panels a FlowHeaderMultiPanel switches between; its Text names it in the header
    /// drop-down.
    /// </summary>
    public class FlowContainedPanel : Panel
    {
        private bool allowPanel = true;

        /// <summary>
        /// Whether the panel is offered in the header drop-down.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowPanel
        {
            get { return allowPanel; }
            set { allowPanel = value; }
        }
    }
}
