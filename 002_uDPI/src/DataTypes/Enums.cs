namespace uDPI.DataTypes
{
    /// <summary>
    /// Quality of a read or write result.
    /// </summary>
    public enum StatusCode
    {
        Good,
        BadUnknownResponse,
        BadTypeMismatch
    }

    /// <summary>
    /// The operation that items are grouped for.
    /// </summary>
    public enum Operations
    {
        Get,
        Upload,
        Uploading,
        DownLoading
    }

    /// <summary>
    /// The kind of value a variable holds, as DPIUtility.GetDataType maps it.
    /// </summary>
    public enum DataType
    {
        NotDefined,
        Bool,
        Byte,
        Time,
        Double,
        Float,
        Int,
        UnsignedInt,
        String
    }
}
