using System;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Extended EventArgs for Mouse move events, contains color index
    /// </summary>
    public class ColorSwatchMouseMoveEventArgs : EventArgs
    {
        private int index;

        public ColorSwatchMouseMoveEventArgs(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// Index of the swatch under the pointer, returned as given without a range check.
        /// </summary>
        public int SelectedIndex
        {
            get { return index; }
        }
    }
}
