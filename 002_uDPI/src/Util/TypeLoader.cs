/*
 * Resolves a type from text of the form "TypeName, AssemblyName" by loading AssemblyName.dll from
 * the path the package gives for that file name. Each malformed input and each load exception is
 * logged through the logger and yields null. A missing file or an unknown type name also yields
 * null, but without a log entry.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using uDPI.Core;
using uDPI.Log;

namespace uDPI.Util
{
    /// <summary>
    /// Provides the method to load a type from an assembly in the root folder
    /// </summary>
    public class TypeLoader : ITypeLoader
    {
        #region Member Variables
        protected ILogger _Log = null;
        private IDPIPackage _Package = null;
        #endregion

        public IDPIPackage Package
        {
            get { return _Package; }
        }

        #region Constructor
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public TypeLoader(IDPIPackage package,
            ILogger logger)
        {
            _Log = logger;
            _Package = package;
        }
        #endregion

        #region ITypeLoader Member Functions
        public Type LoadType(string path)
        {
            Type type = null;

            if (string.IsNullOrEmpty(path))
            {
                _Log.Error("TypeLoader::LoadType: Load Type failed. path is null or empty.",
                    LogType.Application);
                return type;
            }

            // Exactly one comma is accepted, so a type name without an assembly is rejected, and
            // so is a fully qualified name carrying version or culture parts. Example: "Ns.Widget,
            // Widgets" becomes type "Ns.Widget" and file "Widgets.dll".
            string[] splitArgs = path.Split(new char[] { ',' });
            if (splitArgs.Length != 2)
            {
                _Log.Error(string.Format("TypeLoader::LoadType: Load Type failed. Invalid Argument {0}", path),
                    LogType.Application);
                return type;
            }

            var requestedType = splitArgs.FirstOrDefault().Trim();
            var requestedAssembly = splitArgs.LastOrDefault().Trim();

            if (string.IsNullOrEmpty(requestedType))
            {
                _Log.Error(string.Format("TypeLoader::LoadType: Load Type failed.Requested Type is null in the input argument {0}",
                    path),
                    LogType.Application);
                return type;
            }

            if (string.IsNullOrEmpty(requestedAssembly))
            {
                _Log.Error(string.Format("TypeLoader::LoadType: Load Type failed.Requested assembly is null in the input argument {0}",
                    path),
                    LogType.Application);
                return type;
            }

            try
            {
                Assembly requestedAssemblyObj = null;
                //Fetch the requested assembly from the root location.
                var assemblyPath = _Package.GetFileAbsoultePath(string.Format("{0}.dll", requestedAssembly));
                // LoadFrom runs only for a file that exists. Assembly.GetType below looks the type
                // up by its full name and returns null rather than throwing when the name is
                // absent.
                if (File.Exists(assemblyPath))
                {
                    requestedAssemblyObj = Assembly.LoadFrom(assemblyPath);
                }

                if (requestedAssemblyObj != null)
                {
                    type = requestedAssemblyObj.GetType(requestedType);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from the path lookup, from LoadFrom (such as a file that is not a
                // valid assembly) or from GetType land here and also end in a null result.
                _Log.Exception(string.Format("TypeLoader::LoadType: Load Type failed for the type {0} from the assembly {1}",
                    requestedType,
                    requestedAssembly),
                    ex, LogType.Application);
            }

            return type;
        }
        #endregion
    }
}
