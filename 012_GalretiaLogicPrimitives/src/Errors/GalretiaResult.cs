namespace Galretia.Errors
{
	/// <summary>
	/// An HRESULT: Code is the whole value as passed on in error events, Module its facility
	/// (up to 50 Windows, 51-99 Galretia software, 100 scanner).
	/// </summary>
	public struct GalretiaResult
	{
		public GalretiaResult(uint code)
			: this()
		{
			Code = code;
		}

		public uint Code { get; private set; }

		public uint Module
		{
			get { return (Code >> 16) & 0x7FF; }
		}
	}
}
