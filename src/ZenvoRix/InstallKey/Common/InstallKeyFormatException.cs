/*
 * Raised by the key converters when an install key has the wrong length or fails its integrity or
 * factor checks.
 */
using System;

namespace ZenvoRix.InstallKey.Common
{
	public class InstallKeyFormatException : InstallKeyException
	{
		public InstallKeyFormatException()
			: base()
		{
		}

		public InstallKeyFormatException(string message)
			: base(message)
		{
		}

		public InstallKeyFormatException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
