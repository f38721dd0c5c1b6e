namespace Galretia.Errors
{
	/// <summary>
	/// Errors raised by the Galretia logic itself, reported as failure HRESULTs of module 51.
	/// </summary>
	public static class GalretiaLogicErrors
	{
		private const uint Module = 51;

		public enum GalretiaLogicErrorValue : ushort
		{
			UnknownError = 1,
			CouldNotReadSettingsFile = 2
		}

		public static GalretiaResult CreateGalretiaResult(GalretiaLogicErrorValue value)
		{
			return new GalretiaResult(0x80000000u | (Module << 16) | (uint)value);
		}
	}
}
