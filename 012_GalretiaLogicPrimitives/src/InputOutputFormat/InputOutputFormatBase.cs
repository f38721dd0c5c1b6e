namespace Galretia.Logic.Primitives.InputOutputFormat
{
	/// <summary>
	/// A named input or output format: a size (paper format) or a scale.
	/// </summary>
	public abstract class InputOutputFormatBase
	{
		protected InputOutputFormatBase(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
