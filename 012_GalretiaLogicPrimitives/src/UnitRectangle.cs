namespace Galretia.Logic.Primitives
{
	/// <summary>
	/// A rectangle set and read in the current unit, kept in hd96_coordinates so it stays the same
	/// size when the unit changes.
	/// </summary>
	public class UnitRectangle
	{
		private readonly GalretiaUnits units;
		private double left, top, width, length;

		public UnitRectangle(GalretiaUnits units)
		{
			this.units = units;
		}

		public double Left
		{
			get { return units.ConvertToCurrent(left, unitType.hd96_coordinates); }
			set { left = units.ConvertFromCurrent(value, unitType.hd96_coordinates); }
		}

		public double Top
		{
			get { return units.ConvertToCurrent(top, unitType.hd96_coordinates); }
			set { top = units.ConvertFromCurrent(value, unitType.hd96_coordinates); }
		}

		public double Width
		{
			get { return units.ConvertToCurrent(width, unitType.hd96_coordinates); }
			set { width = units.ConvertFromCurrent(value, unitType.hd96_coordinates); }
		}

		public double Length
		{
			get { return units.ConvertToCurrent(length, unitType.hd96_coordinates); }
			set { length = units.ConvertFromCurrent(value, unitType.hd96_coordinates); }
		}
	}
}
