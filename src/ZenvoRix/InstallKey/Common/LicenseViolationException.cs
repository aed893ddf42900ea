/*
 * Exception derived from InstallKeyException with the three usual constructors, each forwarding
 * straight to the base class.
 */
using System;

namespace ZenvoRix.InstallKey.Common
{
	public class LicenseViolationException : InstallKeyException
	{
		public LicenseViolationException() : base() { }

		public LicenseViolationException(string message) : base(message) { }

		public LicenseViolationException(string message, Exception innerException) : base(message, innerException) { }
	}
}
