using System;

namespace Galretia.Errors
{
	/// <summary>
	/// An error with its GalretiaResult as the exception's HResult.
	/// </summary>
	public class GalretiaErrorException : Exception
	{
		public GalretiaErrorException(string message, GalretiaResult result)
			: base(message)
		{
			HResult = unchecked((int)result.Code);
		}
	}
}
