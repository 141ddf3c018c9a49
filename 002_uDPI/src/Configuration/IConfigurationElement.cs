using System;

namespace uDPI.Configuration
{
    /// <summary> Interface for a configuration element. An element is a node in a tree structure.
    /// The defining technical characteristic of an element definition is that
    /// the element may contain sub-elements of its own type (e.g. variables within variables).
    /// Additionally ordering is unspecified within comparable element containers (by convention
    /// you can state an insertBefore, or insertAfter where required).
    /// </summary>
    public interface IConfigurationElement : IDisposable
    {
        /// <summary> Gets identifying name of this object as defined in configuration. </summary>
        string Name { get; }

        ReadOnlyObservableConfigurationElementCollection Children { get; }

        IConfigurationElement Parent { get; set; }

        /// <summary> Gets or sets absolute depth of the item in the tree structure </summary>
        int Depth
        {
            get;
            set;
        }

        /// <summary> Gets or sets abstract type of this instance of the configuration element.</summary>
        string TypeOf
        {
            get;
            set;
        }

        /// <summary> Gets or sets InsertBefore </summary>
        string InsertBefore
        {
            get;
            set;
        }

        /// <summary> Gets or sets InsertAfter </summary>
        string InsertAfter
        {
            get;
            set;
        }

        /// <summary> Gets or sets InsertAtBeginning </summary>
        bool InsertAtBeginning
        {
            get;
            set;
        }

        /// <summary> Gets or sets InsertAtEnd </summary>
        bool InsertAtEnd
        {
            get;
            set;
        }
        IConfigurationElement GetElement(string elementName);

        bool ContainsElement(string elementName);

        bool RemoveElement(string elementName);

        bool RemoveElement(IConfigurationElement configElement);

        bool AddElement(IConfigurationElement configElement);

        bool InsertElement(int index, IConfigurationElement configElement);

        bool RemoveElement(int position);

        int GetElementCount();
    }
}
