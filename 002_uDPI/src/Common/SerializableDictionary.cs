/*
 * A Dictionary that implements IXmlSerializable so that XmlSerializer can store it. Each entry is
 * written as an item element holding key and value elements, whose contents come from per-type
 * XmlSerializers. ReadXml expects that same layout inside the wrapper element and stores each
 * entry through the indexer.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace uDPI.Common
{
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerializableDictionary() : base() { }
        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

        /// <summary>
        /// Returns null because no schema is supplied for this type.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the item elements that WriteXml writes, each holding a key and a value element.
        /// The indexer is used, so an entry a constructor has already set takes the stored value.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Both serializers are built anew on every call.
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // This flag is captured before ReadStartElement, because a self-closing wrapper has no
            // end tag, and calling ReadEndElement after consuming it would fail.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }

            // The loop runs while the next content node is an element, so it stops at the
            // wrapper's end tag, which the final ReadEndElement consumes.
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // Using the indexer means a repeated key in the XML overwrites the earlier value
                // instead of throwing, as Add would.
                this[key] = value;
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // The wrapper element is written by the caller, so only the items are emitted here. An
            // empty dictionary writes no children, a case ReadXml handles.
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
