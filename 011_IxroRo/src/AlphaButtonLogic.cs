using System.Drawing;
using System.Xml.Serialization;

namespace IxroRo
{
	/// <summary>
	/// Describes the position, characters and function of a keyboard button.
	/// </summary>
	[XmlRoot(ElementName = "AlphaButtonLogic", IsNullable = false)]
	public class AlphaButtonLogic
	{
		/// <summary>
		/// The fields are public so XmlSerializer can write them. It also needs the public
		/// parameterless constructor below.
		/// </summary>
		public Point ButtonGridLocation;
		public int[] ButtonUniCode = new int[4];
		public string[] ButtonText = new string[4];
		public KeyButtonFunction ButtonFunction = KeyButtonFunction.Alpha;
		public int ButtonWidth = 2;

		public AlphaButtonLogic()
		{
		}
	}
}
