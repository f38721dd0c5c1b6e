using System;
using System.Globalization;

namespace Galretia.Logic.Primitives
{
	/// <summary>
	/// Length units. (unitType)2 and (unitType)3 are the inch and the hd96 unit the scanner reports
	/// lengths in.
	/// </summary>
	public enum unitType
	{
		Millimeter = 0,
		Centimeter = 1,
		Inch = 2,
		/// <summary>1/96 inch; settings keep their lengths in it.</summary>
		hd96_coordinates = 3,
		/// <summary>Pixels at the dpi of the GalretiaUnits instance.</summary>
		Pixels = 4,
		/// <summary>Whatever unit is current.</summary>
		File = 5
	}

	/// <summary>
	/// Converts lengths to and from the unit shown to the user. The unit is shared; each instance
	/// (Scan, ScanEdit, File) has its own dpi for pixel values.
	/// </summary>
	public class GalretiaUnits
	{
		public static readonly GalretiaUnits Scan = new GalretiaUnits();
		public static readonly GalretiaUnits ScanEdit = new GalretiaUnits();
		public static readonly GalretiaUnits File = new GalretiaUnits();

		private static unitType currentUnits = RegionInfo.CurrentRegion.IsMetric ? unitType.Millimeter : unitType.Inch;

		private GalretiaUnits()
		{
			// Until a resolution is set.
			CurrentDpi = 100;
		}

		/// <summary>
		/// Raised on every instance when the current unit changes.
		/// </summary>
		public event Action UnitsChanged;

		public static unitType CurrentUnits
		{
			get { return currentUnits; }
			set
			{
				if (currentUnits == value)
					return;
				currentUnits = value;
				foreach (GalretiaUnits units in new[] { Scan, ScanEdit, File })
				{
					Action handler = units.UnitsChanged;
					if (handler != null)
						handler();
				}
			}
		}

		public int CurrentDpi { get; set; }

		public double ConvertToCurrent(double value, unitType from)
		{
			return Convert(value, from, currentUnits, CurrentDpi);
		}

		public double ConvertFromCurrent(double value, unitType to)
		{
			return Convert(value, currentUnits, to, CurrentDpi);
		}

		/// <summary>
		/// dpi is used only for pixels; unitType.File stands for the current unit.
		/// </summary>
		public static double Convert(double value, unitType from, unitType to, int dpi)
		{
			if (from == unitType.File)
				from = currentUnits;
			if (to == unitType.File)
				to = currentUnits;
			if (from == to)
				return value;
			return value * PerInch(to, dpi) / PerInch(from, dpi);
		}

		private static double PerInch(unitType units, int dpi)
		{
			switch (units)
			{
				case unitType.Millimeter:		return 25.4;
				case unitType.Centimeter:		return 2.54;
				case unitType.Inch:				return 1;
				case unitType.hd96_coordinates:	return 96;
				case unitType.Pixels:			return dpi;
			}
			throw new ArgumentOutOfRangeException("units", units, null);
		}
	}
}
