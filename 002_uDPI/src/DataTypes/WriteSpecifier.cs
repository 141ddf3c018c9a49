using uDPI.DataTypes.DataValues;

namespace uDPI.DataTypes
{
    /// <summary>
    /// Names an item to write and the value to write to it.
    /// </summary>
    public class WriteSpecifier
    {
        public WriteSpecifier(string name, DataValue value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public DataValue Value { get; private set; }
    }
}
