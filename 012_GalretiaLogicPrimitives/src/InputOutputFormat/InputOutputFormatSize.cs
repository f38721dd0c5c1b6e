namespace Galretia.Logic.Primitives.InputOutputFormat
{
	/// <summary>
	/// A size format. Width and Length are given and read in the current unit; the format keeps
	/// them in the unit it was created with.
	/// </summary>
	public class InputOutputFormatSize : InputOutputFormatBase
	{
		private readonly unitType units;
		private double width;
		private double length;

		public InputOutputFormatSize(string name, PaperSeriesType paperSerie, SizeMethodType sizeMethod, double width, double length, unitType units)
			: base(name)
		{
			PaperSerie = paperSerie;
			SizeMethod = sizeMethod;
			this.width = width;
			this.length = length;
			this.units = units;
		}

		/// <summary>
		/// Copies a size format.
		/// </summary>
		public InputOutputFormatSize(InputOutputFormatBase format)
			: base(format.Name)
		{
			var size = (InputOutputFormatSize)format;
			PaperSerie = size.PaperSerie;
			SizeMethod = size.SizeMethod;
			width = size.width;
			length = size.length;
			units = size.units;
		}

		public PaperSeriesType PaperSerie { get; set; }

		public SizeMethodType SizeMethod { get; set; }

		public double Width
		{
			get { return GalretiaUnits.Scan.ConvertToCurrent(width, units); }
			set { width = GalretiaUnits.Scan.ConvertFromCurrent(value, units); }
		}

		public double Length
		{
			get { return GalretiaUnits.Scan.ConvertToCurrent(length, units); }
			set { length = GalretiaUnits.Scan.ConvertFromCurrent(value, units); }
		}
	}
}
