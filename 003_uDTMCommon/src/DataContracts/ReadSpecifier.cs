using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Names the data object that a read asks for.
    /// </summary>
    [Serializable]
    public class ReadSpecifier
    {
        /// <summary>
        /// Component name.
        /// </summary>
        public string Name { get; set; }
    }
}
