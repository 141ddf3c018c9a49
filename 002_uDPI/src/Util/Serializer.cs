using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace uDPI.Util
{
    /// <summary>
    /// Class provides serialization and deserialization operation for a custom type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Serializer<T> where T : class
    {
        /// <summary>
        /// method provides serialization of a custom type based on the serialization settings.
        /// </summary>
        /// <param name="objectToSerialize"></param>
        /// <param name="namespaces"></param>
        /// <returns>the serialized object as string</returns>
        public static string Serialize(T objectToSerialize, XmlSerializerNamespaces namespaces = null)
        {
            string output = string.Empty;
            try
            {
                // If provided data is not a valid serializable input
                if (objectToSerialize == null)
                {
                    return output;
                }

                XmlWriterSettings settings;
                using (StringWriter stringWriter = new StringWriter())
                {
                    settings = new XmlWriterSettings();
                    settings.Encoding = new System.Text.UnicodeEncoding(false, false);
                    settings.Indent = false;
                    settings.CheckCharacters = false;
                    settings.OmitXmlDeclaration = false;
                    using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                    {
                        XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                        // In case of a serialized request pass an empty namespace that will result in an empty namespace declaration in the target xml
                        serializer.Serialize(writer, objectToSerialize, namespaces);
                        output = stringWriter.ToString();

                        writer.Close();
                    }
                    stringWriter.Close();
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
            }
            return output;
        }

        /// <summary>
        /// Deserialize the give input using the deserialization settings
        /// </summary>
        /// <param name="serializedData"></param>   
        /// <returns></returns>
        public static T Deserialize(string serializedData)
        {
            T returnObject = default(T);

            // In case of invalid data return the method with blank output
            if (string.IsNullOrEmpty(serializedData))
            {
                return returnObject;
            }

            try
            {

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CheckCharacters = false;
                using (XmlReader reader = XmlReader.Create(new StringReader(serializedData), settings))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(T));
                    object source = deserializer.Deserialize(reader);
                    if (source != null)
                    {
                        returnObject = source as T;
                    }

                    reader.Close();
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
            }
            return returnObject;
        }
    }
}
