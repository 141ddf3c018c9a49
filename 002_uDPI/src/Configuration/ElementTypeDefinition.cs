using System;

namespace uDPI.Configuration
{
    /// <summary>
    /// Maps an element tag or typeof name to the class the parser creates for it (TargetType) and,
    /// for variables, to the data item class the device creates for them (ItemType).
    /// </summary>
    [Serializable]
    public class ElementTypeDefinition : ConfigurationElement
    {
        public Type TargetType { get; set; }

        public Type ItemType { get; set; }
    }
}
