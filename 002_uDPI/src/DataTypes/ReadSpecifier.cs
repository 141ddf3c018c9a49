namespace uDPI.DataTypes
{
    /// <summary>
    /// Names an item to read.
    /// </summary>
    public class ReadSpecifier
    {
        public ReadSpecifier(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
