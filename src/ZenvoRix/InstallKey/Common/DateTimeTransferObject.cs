/*
 * Reads a time reply from XML with XmlSerializer, then checks its seal against the given password
 * with TransferObjectHasher before returning it, so unreadable XML and a mismatched seal both end
 * as TransferObjectException.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// A time reply from the validation service, sealed with the keyset password like a Surety.
    /// </summary>
    public class DateTimeTransferObject : ISecureTransferObject
    {
        /// <summary>
        /// XmlSerializer builds the object through this parameterless constructor, so an element
        /// missing from the XML leaves these defaults in place.
        /// </summary>
        public DateTimeTransferObject()
        {
            Value = DateTime.MinValue;
            ValidationCode = String.Empty;
        }

        public DateTime Value { get; set; }

        public string ValidationCode { get; set; }

        /// <summary>
        /// Malformed XML and a seal that does not match both throw TransferObjectException.
        /// </summary>
        public static DateTimeTransferObject Deserialize(string dateTimeXml, string password)
        {
            DateTimeTransferObject result = null;
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(dateTimeXml)))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    XmlSerializer xs = new XmlSerializer(typeof (DateTimeTransferObject));
                    try
                    {
                        result = xs.Deserialize(sr) as DateTimeTransferObject;
                    }
                    catch (InvalidOperationException ex)
                    {
                        // XmlSerializer wraps XML errors in InvalidOperationException; a null
                        // dateTimeXml fails earlier, in GetBytes, with ArgumentNullException.
                        throw new TransferObjectException("The DateTime is not valid", ex);
                    }
                }
                ms.Close();
            }

            TransferObjectHasher hasher = new TransferObjectHasher(password);
            // Runs only after the whole object has been read, so the hash sees every field.
            if (!hasher.IsValid(result))
                throw new TransferObjectException("The DateTime is not valid");

            return result;
        }
    }
}
