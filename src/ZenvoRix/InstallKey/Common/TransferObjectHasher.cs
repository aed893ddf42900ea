/*
 * Computes and checks a transfer object's ValidationCode. The object is serialized to XML, reduced
 * to a string of element names, sorted attributes and text that leaves out the ValidationCode
 * element, hashed with a salt, and encrypted with the password. IsValid repeats the reduction and
 * compares it against the decrypted stored code, so both sides need the same password and the same
 * reduction.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenvoRix.InstallKey.Common
{
    internal class TransferObjectHasher
    {
        private readonly string _password;

        public TransferObjectHasher(string password)
        {
            _password = password;
        }

        public void ApplyHash(ISecureTransferObject sto)
        {
            // The XML still holds the old ValidationCode, which GetUniqueString skips, so the
            // result is the same before and after the code is set.
            string xmlString = GetSecureTransferObjectXml(sto);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            string uniqueString = GetUniqueString(doc.DocumentElement);

            Hasher hasher = new Hasher(EnumHashSize.SHA256);
            sto.ValidationCode = hasher.ComputeHashWithSalt(uniqueString);

            Crypter cr = new Crypter(_password, KeysetFactor.KeysetVector);
            // The stored code is the encrypted salted hash, not the hash itself.
            sto.ValidationCode = cr.Encrypt(sto.ValidationCode);
        }

        /// <summary>
        /// Appends the element name, then its attributes, then element children recursively and
        /// text node values in document order; other child nodes add nothing.
        /// </summary>
        private string GetUniqueString(XmlNode node)
        {
            StringBuilder sb = new StringBuilder();
            if (node.Name == "ValidationCode")
                return string.Empty;

            sb.Append(node.Name);
            if (node.Attributes != null && node.Attributes.Count > 0)
                sb.Append(GetAttributteString(node.Attributes));

            if (node.ChildNodes.Count > 0)
                foreach (XmlNode childNd in node.ChildNodes)
                {
                    if (childNd is XmlElement)
                        sb.Append(GetUniqueString(childNd));

                    if (childNd is XmlText)
                        sb.Append(childNd.Value);
                }
            return sb.ToString();
        }

        /// <summary>
        /// Sorting by name makes the result independent of attribute order, and the xmlns:xsi and
        /// then xmlns:xsd declarations are moved to the front; for example, b="2" a="1" plus both
        /// declarations gives xmlns:xsi…xmlns:xsd…a1b2.
        /// </summary>
        private string GetAttributteString(XmlAttributeCollection attrs)
        {
            StringBuilder sb = new StringBuilder();
            string xmlns = string.Empty;
            string xsi = string.Empty;
            SortedList<string, string> sl = new SortedList<string, string>();
            foreach (XmlAttribute attr in attrs)
                sl.Add(attr.Name, attr.Value);

            foreach (KeyValuePair<string, string> pair in sl)
            {
                if (pair.Key == "xmlns:xsi")
                    xsi = "xmlns:xsi" + pair.Value;
                else if (pair.Key == "xmlns:xsd")
                    xmlns = "xmlns:xsd" + pair.Value;
                else
                {
                    sb.Append(pair.Key);
                    sb.Append(pair.Value);
                }
            }

            sb.Insert(0, xmlns);
            sb.Insert(0, xsi);

            return sb.ToString();
        }

        public bool IsValid(ISecureTransferObject sto)
        {
            string xmlString = GetSecureTransferObjectXml(sto);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            string uniqueString = GetUniqueString(doc.DocumentElement);

            Hasher hasher = new Hasher(EnumHashSize.SHA256);
            Crypter cr = new Crypter(_password, KeysetFactor.KeysetVector);

            try
            {
                // A code that fails to decrypt raises CryptographicException, which counts as
                // invalid instead of escaping.
                return hasher.IsHashWithSaltMatch(uniqueString, cr.Decrypt(sto.ValidationCode));
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return false;
            }
        }

        private string GetSecureTransferObjectXml(ISecureTransferObject sto)
        {
            StringBuilder sb = new StringBuilder();
            TextWriter tw = new StringWriter(sb);
            using (tw)
            {
                XmlSerializer xs = new XmlSerializer(sto.GetType());
                xs.Serialize(tw, sto);
                tw.Flush();
            }
            return sb.ToString();
        }
    }
}
