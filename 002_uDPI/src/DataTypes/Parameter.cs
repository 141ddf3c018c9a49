using uDPI.DataTypes.DataValues;

namespace uDPI.DataTypes
{
    /// <summary>
    /// A named value that a device command carries.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, DataValue value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public DataValue Value { get; private set; }
    }
}
