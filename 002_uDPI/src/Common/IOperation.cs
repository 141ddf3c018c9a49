/*
 * A named, disposable unit of work whose Execute reports success as a bool.
 */
using System;

namespace uDPI.Common
{
    public interface IOperation : IDisposable
    {
        string Name { get; }

        bool Execute();
    }
}
