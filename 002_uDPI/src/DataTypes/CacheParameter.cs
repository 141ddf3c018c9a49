using System;
using uDPI.DataTypes.DataValues;

namespace uDPI.DataTypes
{
    /// <summary>
    /// A cached item value with the time it was set. Expire marks it stale until the next SetValue.
    /// </summary>
    public class CacheParameter
    {
        public CacheParameter(string name, DataValue value)
        {
            Name = name;
            SetValue(value);
        }

        public string Name { get; private set; }

        public DataValue Value { get; private set; }

        public DateTime SourceTimeStamp { get; private set; }

        public bool IsExpired { get; private set; }

        public void SetValue(DataValue value)
        {
            Value = value;
            SourceTimeStamp = DateTime.Now;
            IsExpired = false;
        }

        public void Expire()
        {
            IsExpired = true;
        }
    }
}
