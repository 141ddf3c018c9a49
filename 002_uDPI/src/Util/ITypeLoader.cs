using System;
using uDPI.Core;
using uDPI.UI;

namespace uDPI.Util
{
    /// <summary>
    /// Interface to load the widgets.
    /// </summary>
    public interface ITypeLoader
    {
        /// <summary>
        /// Loads the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        Type LoadType(string path);

        /// <summary>
        /// Gets the package.
        /// </summary>
        /// <value>The package.</value>
        IDPIPackage Package { get; }
    }
}
