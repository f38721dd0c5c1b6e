using System;
using System.Drawing;

namespace IxroRo
{
	/// <summary>
	/// This class represents a color swatch.  It contains the color of the swatch, whether the swatch is
	/// marked, and if the swatch is selected.
	/// </summary>
	public class ColorSwatch : ICloneable
	{
		#region Constructors
		/// <summary>
		/// Default constructor required for drag and drop serialization
		/// </summary>
		public ColorSwatch() {
		}

		/// <summary>
		/// Constuct a new color swatch
		/// </summary>
		/// <param name="color">Color to use for this swatch</param>
		public ColorSwatch(Color color) {
			// Marked and Selected keep their defaults, which are no bits set and false.
			this.color = color;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Returns a clone of this ColorSwatch.
		/// </summary>
		/// <returns>A clone of this ColorSwatch</returns>
		public object Clone() {
			// All three fields are copied. Color is a value type, so the clone shares no state
			// with this swatch.
			ColorSwatch colorSwatch = new ColorSwatch();
			colorSwatch.Selected = this.Selected;
			colorSwatch.Marked = this.Marked;
			colorSwatch.Color = this.Color;
			return colorSwatch;
		}
		#endregion

		#region Public Properties
		private Color color;
		/// <summary>
		/// Gets or sets the color for this ColorSwatch.
		/// </summary>
		/// <value>A Color value.</value>
		public Color Color {
			get { return this.color; }
			set { this.color = value; }
		}

		/// <summary>
		/// Markings values are single bits, so this field may hold several of them OR-ed together.
		/// </summary>
		private Markings marked;
		/// <summary>
		/// Gets or sets the marking for this ColorSwatch.
		/// </summary>
		/// <value>A Markings value</value>
		/// <seealso cref="IxroRo.ColorSwatch.Markings"/>
		public Markings Marked {
			get { return this.marked; }
			set { this.marked = value; }
		}

		private bool selected;
		/// <summary>
		/// Gets or sets the selected state of this ColorSwatch.
		/// </summary>
		/// <value>True if this swatch is selected, false otherwise.</value>
		public bool Selected {
			get { return this.selected; }
			set { this.selected = value; }
		}
		#endregion

		#region Public Enumerations
		/// <summary>
		/// Markings for this swatch.  Each value is a separate bit.
		/// </summary>
		public enum Markings
		{
			/// <summary>
			/// North East Marking
			/// </summary>
			NE = 0x1,
			/// <summary>
			/// North West Marking
			/// </summary>
			NW = 0x2,
			/// <summary>
			/// South East Marking
			/// </summary>
			SE = 0x4,
			/// <summary>
			/// South West Marking
			/// </summary>
			SW = 0x8
		}
		#endregion
	}
}
