/*
 * Reads each child of the section as an element type and loads its classes by name through the
 * configuration's type loader. The section adds itself to the configuration only once every child
 * has been read.
 */
using uDPI.Log;

namespace uDPI.Configuration
{
    /// <summary>
    /// Handler of configurationElementTypeSection: each child names an element type
    /// (<c>&lt;add name="Variable" type="uDPI.Common.VariableDefinition, uDPI" itemType="…"/&gt;</c>),
    /// whose classes the package's type loader loads.
    /// </summary>
    public class ElementTypeSection : Section
    {
        public ElementTypeSection(string name, IConfiguration configuration, ILogger logger)
            : base(name, configuration, logger)
        {
        }

        public override void Process(ConfigXmlReader configXmlReader)
        {
            while (configXmlReader.Read())
            {
                // Depth > 0 skips the section's own root element; a start element at any deeper
                // level is taken, nested ones included.
                if (configXmlReader.IsStartElement() && configXmlReader.Depth > 0)
                {
                    // Without an itemType attribute, ItemType stays null, so GetConfigElementType
                    // gives null for that name.
                    string itemType = configXmlReader.GetAttribute("itemType");
                    AddElement(new ElementTypeDefinition()
                    {
                        Name = configXmlReader.GetAttribute("name"),
                        TargetType = _Configuration.TypeLoader.LoadType(configXmlReader.GetAttribute("type")),
                        ItemType = itemType == null ? null : _Configuration.TypeLoader.LoadType(itemType)
                    });
                }
            }
            // An exception while reading, such as a failing LoadType, leaves the section out of
            // the configuration.
            _Configuration.AddSection(this);
        }
    }
}
