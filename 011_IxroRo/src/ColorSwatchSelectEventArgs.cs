/*
 * Event data that carries one selected swatch index, fixed when the object is created and readable
 * only.
 */
using System;


namespace IxroRo
{
    public class ColorSwatchSelectEventArgs : EventArgs
    {
        public ColorSwatchSelectEventArgs(int index)
        {
            this.index = index;
        }

        int index;
        public int SelectedIndex
        {
            get { return index; }
        }
    }
}
