namespace Galretia.Logic.Features
{
	// Tag enumerators
	public enum FileTagType
	{
		Date, Time,
		YearWithoutCentury, Year,
		MonthNumeric, MonthAbbreviated, MonthFull,
		DayNumeric, DayAbbreviated, DayFull,
		Hour24, Hour12,
		Minute, Second,
		User,
		Domain,
		Machine,
		MyPictures
	}

	// Tag error enumerators
	public enum FileTagFormatError
	{
		/// <summary>
		/// These values report problems in naming-tag patterns. AUTO_COUNT_LIMIT_REACHED marks the
		/// point where the counter runs out.
		/// </summary>
		MULTIPLE_AUTO_COUNT,
		AUTO_COUNT_IN_FOLDER,
		EMPTY_TAG,
		UNKNOWN_TAG,
		AUTO_COUNT_LIMIT_REACHED
	}

	/// <summary>
	/// Source for which to base our planned image size.
	/// </summary>
	public enum AutoSizeMethodType : int
	{
		/// <summary>
		/// Let the software decide which standard to use.
		/// </summary>
		Software = 0,
		/// <summary>
		/// Snap to ISO A-Series (portrait) standards.
		/// Whole-step scale.
		/// </summary>
		SnapToIsoA,
		/// <summary>ISO B-Series (portrait) standards.
		/// Snap to ISO half-step scale.
		/// </summary>
		SnapToIsoB,
		/// <summary>
		/// Snap to ANSI (landscape) standards.
		/// </summary>
		SnapToAnsi,
		/// <summary>
		/// Snap to ARCH (landscape) standards.
		/// </summary>
		SnapToArch,
	}

}
