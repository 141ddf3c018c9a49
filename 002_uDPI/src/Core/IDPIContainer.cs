/*
 * Registers objects by type, optionally with a name, and resolves them back, with a Type-based and
 * a generic form of most calls. The Register methods report success as a bool.
 */
using System;
using System.Linq;

namespace uDPI.Core
{
    /// <summary>
    /// Wrapper around unity
    /// </summary>
    public interface IDPIContainer : IDisposable
    {
        bool RegisterInstance(Type t, String name, Object instance);
        bool RegisterInstance(Type t, Object instance);
        bool RegisterInstance<TInterface>(String name, TInterface instance);
        bool RegisterInstance<TInterface>(TInterface instance);
        /// <summary>
        /// Unlike RegisterInstance, the WithLifetimeManager forms do not take a Type and a name
        /// together.
        /// </summary>
        bool RegisterInstanceWithLifetimeManager(Type t, Object instance);
        bool RegisterInstanceWithLifetimeManager<TInterface>(String name, TInterface instance);
        bool RegisterInstanceWithLifetimeManager<TInterface>(TInterface instance);
        /// <summary>
        /// Maps the from type to the to type instead of registering an existing instance.
        /// </summary>
        bool RegisterTypeWithLifetimeManager(Type from, Type to);

        Object Resolve(Type t, String name);
        Object Resolve(Type t);

        T Resolve<T>(String name);
        T Resolve<T>();
    }
}
