namespace Galretia.Logic.Primitives
{
	/// <summary>
	/// Which sides of a size are given; the others come from the original (detection or input
	/// file). Input: SizeIsMinimumSize is a manual size, SizeIsMinimumWidth detects the length,
	/// SizeIsMinimumLength detects the width, KeepOriginalSize detects both. Output:
	/// SizeIsMinimumSize follows the output size, KeepOriginalSize the scale. Stored by name.
	/// </summary>
	public enum SizeMethodType
	{
		SizeIsMinimumSize,
		SizeIsMinimumWidth,
		SizeIsMinimumLength,
		KeepOriginalSize
	}

	/// <summary>
	/// Paper series of a paper format; stored by name.
	/// </summary>
	public enum PaperSeriesType
	{
		Generic,
		ISO_A,
		ISO_B,
		ANSI,
		ARCH,
		ISO_A_landscape,
		ISO_B_landscape,
		ANSI_landscape,
		ARCH_landscape
	}
}
