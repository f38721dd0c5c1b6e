using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Plain text box used inside the composite controls.
	/// </summary>
	public class TextBoxSimple : TextBox
	{
	}
}
