/*
 * Every registration method hands a lambda to Register, so all of them share one catch-and-log
 * path. Every Resolve overload ends in Resolve(Type, string). Disposing the wrapper disposes the
 * Unity container, which is what releases the held instances.
 */
using System;
using Microsoft.Practices.Unity;
using uDPI.Log;

namespace uDPI.Core
{
    /// <summary>
    /// IDPIContainer over a Unity container. Instances are singletons that the container disposes
    /// with itself. A registration that fails is logged and reported as false; a resolve that
    /// fails is logged and gives null.
    /// </summary>
    public class DPIContainer : IDPIContainer
    {
        /// <summary>
        /// Created together with the wrapper and kept until Dispose.
        /// </summary>
        private IUnityContainer _Container = new UnityContainer();
        private ILogger _Log = null;

        public DPIContainer(ILogger logger)
        {
            _Log = logger;
        }

        public bool RegisterInstance(Type t, String name, Object instance)
        {
            return Register(() => _Container.RegisterInstance(t, name, instance));
        }

        public bool RegisterInstance(Type t, Object instance)
        {
            return Register(() => _Container.RegisterInstance(t, instance));
        }

        public bool RegisterInstance<TInterface>(String name, TInterface instance)
        {
            return Register(() => _Container.RegisterInstance<TInterface>(name, instance));
        }

        public bool RegisterInstance<TInterface>(TInterface instance)
        {
            return Register(() => _Container.RegisterInstance<TInterface>(instance));
        }

        public bool RegisterInstanceWithLifetimeManager(Type t, Object instance)
        {
            // With this lifetime manager, the container keeps the instance and disposes it when
            // the container itself is disposed.
            return Register(() => _Container.RegisterInstance(t, instance, new ContainerControlledLifetimeManager()));
        }

        public bool RegisterInstanceWithLifetimeManager<TInterface>(String name, TInterface instance)
        {
            return Register(() => _Container.RegisterInstance<TInterface>(name, instance, new ContainerControlledLifetimeManager()));
        }

        public bool RegisterInstanceWithLifetimeManager<TInterface>(TInterface instance)
        {
            return Register(() => _Container.RegisterInstance<TInterface>(instance, new ContainerControlledLifetimeManager()));
        }

        public bool RegisterTypeWithLifetimeManager(Type from, Type to)
        {
            // Unity creates a single instance of to on the first resolve of from, and returns that
            // same instance on every later resolve.
            return Register(() => _Container.RegisterType(from, to, new ContainerControlledLifetimeManager()));
        }

        public Object Resolve(Type t, String name)
        {
            try
            {
                return _Container.Resolve(t, name);
            }
            catch (ResolutionFailedException e)
            {
                // Only ResolutionFailedException is caught here; any other exception reaches the
                // caller.
                _Log.Exception(string.Format("DPIContainer::Resolve: Failed to resolve {0}", t), e, LogType.Application);
                return null;
            }
        }

        public Object Resolve(Type t)
        {
            // A null name selects the default, unnamed registration.
            return Resolve(t, null);
        }

        public T Resolve<T>(String name)
        {
            // When resolving fails, null falls back to a boxed default(T): for a reference type
            // that is null, and for int it is 0, not a cast exception.
            return (T)(Resolve(typeof(T), name) ?? default(T));
        }

        public T Resolve<T>()
        {
            return Resolve<T>(null);
        }

        public void Dispose()
        {
            // The container holds this instance too, so it is released before Unity disposes it.
            IUnityContainer container = _Container;
            _Container = null;
            if (container != null)
            {
                container.Dispose();
            }
        }

        /// <summary>
        /// The container that the Unity call returns is ignored; any exception thrown during
        /// registration is logged and turned into false.
        /// </summary>
        private bool Register(Func<IUnityContainer> registration)
        {
            try
            {
                registration();
                return true;
            }
            catch (Exception e)
            {
                _Log.Exception("DPIContainer::Register: Failed to register", e, LogType.Application);
                return false;
            }
        }
    }
}
