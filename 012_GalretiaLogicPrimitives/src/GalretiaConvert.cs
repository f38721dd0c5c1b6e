using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Galretia.Logic.Primitives
{
	public static class GalretiaConvert
	{
		public static object DoObjectCorrection<T>(object value)
		{
			return DoObjectCorrection(value, typeof(T));
		}

		/// <summary>
		/// Converts a value read from a profile (mostly text in the current culture) to the given
		/// type; enums by name or number. Returns null when it cannot be converted.
		/// </summary>
		public static object DoObjectCorrection(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			try
			{
				var text = value as string;
				if (type.IsEnum)
					return text != null ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
				if (type == typeof(Guid))
					return new Guid(value.ToString());
				return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
			{
				return null;
			}
		}
	}

	public static class EnumerableExtensions
	{
		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source)
		{
			return new ReadOnlyCollection<T>(source.ToList());
		}
	}

	/// <summary>
	/// Named in a using static of the settings; no constant of it is used.
	/// </summary>
	public static class CTConstants
	{
	}
}
