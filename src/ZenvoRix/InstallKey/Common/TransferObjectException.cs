using System;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// Thrown when a transfer object cannot be read back or its seal does not match its fields.
    /// </summary>
    public class TransferObjectException : InstallKeyException
    {
        public TransferObjectException(string message)
            : base(message)
        {
        }

        public TransferObjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
