/*
 * Exception type derived from InstallKeyException; its three constructors forward the optional
 * message and inner exception unchanged to the base.
 */
using System;

namespace ZenvoRix.InstallKey.Common
{
    public class NotLicensedException : InstallKeyException
    {
        public NotLicensedException()
            : base()
        {
        }

        public NotLicensedException(string message)
            : base(message)
        {
        }

        public NotLicensedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
