namespace uDPI.DataTypes.DataValues
{
    /// <summary>
    /// Stands for an item that has no value.
    /// </summary>
    public class NullValue : DataValue
    {
        public NullValue()
            : base(DataType.NotDefined, null)
        {
        }
    }
}
