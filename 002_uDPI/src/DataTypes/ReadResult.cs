using System;
using uDPI.DataTypes.DataValues;

namespace uDPI.DataTypes
{
    /// <summary>
    /// The value read for one item, with its status and time stamps.
    /// </summary>
    public class ReadResult
    {
        public string Name { get; set; }

        public DataValue Value { get; set; }

        public StatusCode StatusCode { get; set; }

        public DateTime SourceTimestamp { get; set; }

        public DateTime ServerTimestamp { get; set; }

        /// <summary>
        /// The plain value the DataValue holds, or null when there is none.
        /// </summary>
        public object GetValue()
        {
            return Value == null ? null : Value.Value;
        }

        public bool IsStatusBad()
        {
            return StatusCode != StatusCode.Good;
        }
    }
}
