using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// A Dictionary that XmlSerializer can write and read. Each entry is an Item element with its
    /// key and the value's type name as attributes and the value as invariant text; DateTime uses
    /// the round-trip format. Reading an entry back gives the same type and the same text again,
    /// which the seal of a transfer object depends on. A null value is an Item without a Type.
    /// </summary>
    public class XmlDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlDictionary()
        {
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// A value whose type is not a simple convertible type (TypeCode.Object) throws
        /// XmlException, which XmlSerializer reports as InvalidOperationException.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
                return;

            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                string key = reader.GetAttribute("Key");
                string typeName = reader.GetAttribute("Type");
                string text = reader.ReadElementContentAsString();

                object value = null;
                if (typeName != null)
                {
                    Type type = Type.GetType(typeName);
                    if (type == null || Type.GetTypeCode(type) == TypeCode.Object)
                        throw new XmlException("Unsupported value type " + typeName);

                    if (type == typeof (DateTime))
                        value = DateTime.ParseExact(text, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    else
                        value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }

                Add((TKey) Convert.ChangeType(key, typeof (TKey), CultureInfo.InvariantCulture), (TValue) value);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("Key", Convert.ToString(pair.Key, CultureInfo.InvariantCulture));
                if (pair.Value != null)
                {
                    writer.WriteAttributeString("Type", pair.Value.GetType().FullName);
                    if (pair.Value is DateTime)
                        writer.WriteString(((DateTime) (object) pair.Value).ToString("o", CultureInfo.InvariantCulture));
                    else
                        writer.WriteString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
