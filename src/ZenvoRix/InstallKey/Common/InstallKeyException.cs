using System;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// The base of the licensing exceptions, so one handler can catch any of them.
    /// </summary>
    public class InstallKeyException : Exception
    {
        public InstallKeyException()
            : base()
        {
        }

        public InstallKeyException(string message)
            : base(message)
        {
        }

        public InstallKeyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
