namespace uDPI.DataTypes
{
    /// <summary>
    /// Tells where a device package's files are: the folder its assemblies and configuration lie in.
    /// </summary>
    public class AssemblyPackageInformation
    {
        public AssemblyPackageInformation(string packagePath)
        {
            PackagePath = packagePath;
        }

        public string PackagePath { get; private set; }
    }
}
