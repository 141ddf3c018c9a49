using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Names the data object that a write changes, and the value to write.
    /// </summary>
    [Serializable]
    public class WriteSpecifier
    {
        /// <summary>
        /// Component name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value to write.
        /// </summary>
        public object Value { get; set; }
    }
}
