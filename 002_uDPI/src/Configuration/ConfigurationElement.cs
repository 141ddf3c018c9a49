/*
 * Children live in one ordered list that supports appending, inserting at a position, looking up
 * or removing by name, by reference or by position. Children is a lazily created, read-only
 * observable wrapper over that same list, so anyone watching it sees each later change. Dispose
 * disposes the children first, then empties the list and drops the parent link.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace uDPI.Configuration
{
    /// <summary>
    /// A node of the configuration tree: the attributes every element has (bound by ConfigXMLField)
    /// and its children, looked up by name. The parent link and the read-only view are not
    /// serialized, so a cloned template is hooked up again by its new parent.
    /// </summary>
    [Serializable]
    public class ConfigurationElement : IConfigurationElement
    {
        /// <summary>
        /// The only store of children, kept in insertion order; nothing here stops two children
        /// from sharing a name.
        /// </summary>
        private ObservableCollection<IConfigurationElement> _Elements = new ObservableCollection<IConfigurationElement>();

        /// <summary>
        /// After deserialization this field is null again, so the Children getter builds a fresh
        /// wrapper over the deserialized list.
        /// </summary>
        [NonSerialized]
        private ReadOnlyObservableConfigurationElementCollection _Children = null;

        [NonSerialized]
        private IConfigurationElement _Parent = null;

        [ConfigXMLField("name")]
        public string Name { get; set; }

        [ConfigXMLField("type")]
        public string Type { get; set; }

        [ConfigXMLField("label")]
        public string Label { get; set; }

        [ConfigXMLField("value")]
        public string Value { get; set; }

        [ConfigXMLField("typeof")]
        public string TypeOf { get; set; }

        [ConfigXMLField("insertBefore")]
        public string InsertBefore { get; set; }

        [ConfigXMLField("insertAfter")]
        public string InsertAfter { get; set; }

        [ConfigXMLField("insertAtBeginning")]
        public bool InsertAtBeginning { get; set; }

        [ConfigXMLField("insertAtEnd")]
        public bool InsertAtEnd { get; set; }

        /// <summary>
        /// Not bound to any attribute, so parsing leaves it at zero unless code sets it.
        /// </summary>
        public int Depth { get; set; }

        public IConfigurationElement Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public ReadOnlyObservableConfigurationElementCollection Children
        {
            get
            {
                // The wrapper is built once and reused; it is a live view of _Elements, not a
                // copy.
                if (_Children == null)
                {
                    _Children = new ReadOnlyObservableConfigurationElementCollection(_Elements);
                }
                return _Children;
            }
        }

        /// <summary>
        /// Hook for derived elements; the base has nothing to prepare.
        /// </summary>
        public virtual void Initialize()
        {
        }

        public IConfigurationElement GetElement(string elementName)
        {
            // Null entries are skipped, names are matched case-sensitively, and with duplicate
            // names the first child in order wins.
            return _Elements.FirstOrDefault(E => E != null && E.Name == elementName);
        }

        public bool ContainsElement(string elementName)
        {
            return GetElement(elementName) != null;
        }

        public bool RemoveElement(string elementName)
        {
            return RemoveElement(GetElement(elementName));
        }

        public bool RemoveElement(IConfigurationElement configElement)
        {
            // A null element or one that is not a child gives false rather than an exception.
            return configElement != null && _Elements.Remove(configElement);
        }

        public bool RemoveElement(int position)
        {
            // An out-of-range position gives false instead of the exception RemoveAt would throw.
            if (position < 0 || position >= _Elements.Count)
            {
                return false;
            }
            _Elements.RemoveAt(position);
            return true;
        }

        public bool AddElement(IConfigurationElement configElement)
        {
            // Appending is an insert at Count, so it goes through the same null check.
            return InsertElement(_Elements.Count, configElement);
        }

        public bool InsertElement(int index, IConfigurationElement configElement)
        {
            if (configElement == null)
            {
                return false;
            }
            // The index is clamped to 0..Count: with 4 children, index 10 appends at 4 and index
            // -3 inserts at 0.
            _Elements.Insert(Math.Max(0, Math.Min(index, _Elements.Count)), configElement);
            return true;
        }

        public int GetElementCount()
        {
            return _Elements.Count;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The loop runs over a copy, so a child's Dispose that changes this list cannot
                // break the enumeration.
                foreach (IConfigurationElement element in _Elements.ToList())
                {
                    if (element != null)
                    {
                        element.Dispose();
                    }
                }
                _Elements.Clear();
                _Parent = null;
            }
        }
    }
}
