using System;

namespace uDPI.Data
{
    /// <summary>
    /// One item of an Enumeration, found by its name.
    /// </summary>
    public class EnumItem : IDisposable
    {
        public EnumItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The item holds no resources; it is disposable so an Enumeration can release any item.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
