using System.Windows.Forms;

namespace IxroRo.PropertyGridEx
{
    /// <summary>
    /// PropertyGrid that exposes its value editing box, so the on-screen keyboards can type into it.
    /// </summary>
    public class PropertyGridEx : PropertyGrid
    {
        /// <summary>
        /// The grid's edit box, or null before the grid has one.
        /// </summary>
        public TextBox TextBox
        {
            get { return FindTextBox(this); }
        }

        private static TextBox FindTextBox(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                TextBox textBox = c as TextBox ?? FindTextBox(c);
                if (textBox != null)
                    return textBox;
            }
            return null;
        }
    }
}
