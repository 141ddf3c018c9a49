using System.Collections.ObjectModel;

namespace uDPI.Configuration
{
    /// <summary>
    /// The read-only, observable view of an element's children.
    /// </summary>
    public class ReadOnlyObservableConfigurationElementCollection : ReadOnlyObservableCollection<IConfigurationElement>
    {
        public ReadOnlyObservableConfigurationElementCollection(ObservableCollection<IConfigurationElement> elements)
            : base(elements)
        {
        }
    }
}
