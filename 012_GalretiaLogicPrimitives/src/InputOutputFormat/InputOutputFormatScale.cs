namespace Galretia.Logic.Primitives.InputOutputFormat
{
	/// <summary>
	/// A scale format in percent; with AutoScale the scale follows the detected original.
	/// </summary>
	public class InputOutputFormatScale : InputOutputFormatBase
	{
		public InputOutputFormatScale(string name, double scale, bool autoScale)
			: base(name)
		{
			Scale = scale;
			AutoScale = autoScale;
		}

		public double Scale { get; set; }

		public bool AutoScale { get; set; }
	}
}
