/*
 * XML shape of one hotkey: its name and key sequence are stored as attributes of the element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace DorvoLor.Lib
{
    [Serializable, System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class HotkeySerializable
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Sequence { get; set; }
    }
}
