using System;
using System.IO;
using System.Runtime.Serialization;

namespace uDPI.Util
{
    /// <summary>
    /// A static helper class that will do a deep copy of an object
    /// </summary>
    public static class ObjectCopier
    {
        /// <summary>
        /// Perofrms a Deep Copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="source">The object instance to copy.</param>
        /// <returns>The copied object.</returns>
        public static T Clone<T>(T source)
        {
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            DataContractSerializer serializer = new DataContractSerializer(source.GetType(), null, int.MaxValue, false, true, null);
            Stream stream = new MemoryStream();
            using (stream)
            {
                serializer.WriteObject(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
