/*
 * Exception type derived from InstallKeyException, offering the three standard constructors that
 * pass through to the base.
 */
using System;

namespace ZenvoRix.InstallKey.Common
{
	public class InvalidRequestException : InstallKeyException
	{
		public InvalidRequestException()
			: base()
		{
		}

		public InvalidRequestException(string message)
			: base(message)
		{
		}

		public InvalidRequestException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
