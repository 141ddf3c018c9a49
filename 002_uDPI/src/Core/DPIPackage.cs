/*
 * Relative paths are resolved against the package folder. The file getters build on each other:
 * GetFileStream checks that the file exists, GetFileStreamReader wraps that stream, and
 * GetFileContent and GetFileBinaryData read it whole and close it. Load only checks that the
 * folder exists.
 */
using System;
using System.IO;
using uDPI.DataTypes;
using uDPI.Log;

namespace uDPI.Core
{
    /// <summary>
    /// Serves a device package's files from the folder its AssemblyPackageInformation names. Paths
    /// are relative to that folder; a file that is not there gives null and an error log.
    /// </summary>
    public class DPIPackage : IDPIPackage
    {
        private AssemblyPackageInformation _PackageInfo = null;
        private ILogger _Log = null;

        public DPIPackage(AssemblyPackageInformation packageInfo, ILogger logger)
        {
            _PackageInfo = packageInfo;
            _Log = logger;
        }

        public string AppplicationPath
        {
            get { return _PackageInfo == null ? null : _PackageInfo.PackagePath; }
        }

        public bool Load()
        {
            if (string.IsNullOrEmpty(AppplicationPath) || !Directory.Exists(AppplicationPath))
            {
                _Log.Error(string.Format("DPIPackage::Load: Package folder {0} not found", AppplicationPath), LogType.Application);
                return false;
            }
            return true;
        }

        public string GetFileAbsoultePath(string relativePath)
        {
            // Backslashes become the platform separator, so "Config\x.xml" works where the
            // separator is '/'. If relativePath is rooted, Path.Combine returns it and ignores the
            // package folder.
            return Path.Combine(AppplicationPath, relativePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        public StreamReader GetFileStreamReader(string relativePath)
        {
            Stream stream = GetFileStream(relativePath);
            return stream == null ? null : new StreamReader(stream);
        }

        public Stream GetFileStream(string relativePath)
        {
            // A null or empty path is handled like a missing file: it is logged and gives null.
            string path = string.IsNullOrEmpty(relativePath) ? null : GetFileAbsoultePath(relativePath);
            if (path == null || !File.Exists(path))
            {
                _Log.Error(string.Format("DPIPackage::GetFileStream: File {0} not found in the package", relativePath), LogType.Application);
                return null;
            }
            // The caller owns the opened stream and must dispose it.
            return File.OpenRead(path);
        }

        public string GetFileContent(string relativePath)
        {
            // Disposing the reader also closes the underlying file stream.
            using (StreamReader reader = GetFileStreamReader(relativePath))
            {
                return reader == null ? null : reader.ReadToEnd();
            }
        }

        public byte[] GetFileBinaryData(string relationPath)
        {
            using (Stream stream = GetFileStream(relationPath))
            using (MemoryStream memory = new MemoryStream())
            {
                // A using block accepts a null stream, so a missing file simply returns null.
                if (stream == null)
                {
                    return null;
                }
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        public void Dispose()
        {
            // Only the folder information is dropped, so afterwards AppplicationPath gives null.
            _PackageInfo = null;
        }
    }
}
