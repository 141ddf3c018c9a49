/*
 * File access within a package. A relative path can be turned into an absolute path, a reader, a
 * stream, text or bytes. Load reports success as a bool.
 */
using System;
using System.IO;

namespace uDPI.Core
{
    public interface IDPIPackage : IDisposable
    {
        string AppplicationPath { get; }
        string GetFileAbsoultePath(string relativePath);
        StreamReader GetFileStreamReader(string relativePath);
        Stream GetFileStream(string relativePath);
        string GetFileContent(string relativePath);
        byte[] GetFileBinaryData(string relationPath);
        bool Load();
    }
}
