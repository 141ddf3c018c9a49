/*
 * A disposable store of named sections. It can be filled from a path by Load or edited section by
 * section, and it exposes the type loader it was built with.
 */
#region
using System;
using uDPI.Util;
#endregion

namespace uDPI.Configuration
{

    public interface IConfiguration : IDisposable
    {
        ITypeLoader TypeLoader
        {
            get;
        }

        bool AddSection(Section section);

        Section GetSection(string sectionName);

        bool HasSection(string sectionName);
        /// <summary>
        /// Sections can be removed either by instance or by name.
        /// </summary>
        bool RemoveSection(Section section);

        bool RemoveSection(string sectionName);

        bool Load(string path);
    }
}
