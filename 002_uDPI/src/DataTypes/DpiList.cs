using System.Collections.Generic;

namespace uDPI.DataTypes
{
    /// <summary>
    /// The list type that requests, results and definitions are exchanged in.
    /// </summary>
    public class DpiList<T> : List<T>
    {
    }
}
