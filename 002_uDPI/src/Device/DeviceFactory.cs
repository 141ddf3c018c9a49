/*
 * Builds a ready-to-use device object from a package and a device-type name. Each of the three
 * static methods makes its own logger, DPI container, package and type loader, and registers all
 * four in that container. It then loads the package, reads DeviceRegistry.xml from it, looks up
 * the named device type and picks a culture string that matches cultureCode. Finally it constructs
 * a ClientDevice, a ServerDevice or a DeviceModel around that container. The server and model
 * paths also load an FDA device configuration and register it. A failure at any checked step is
 * logged and the method returns null, and no state is kept between calls.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace uDPI.Device
{
    using Microsoft.Practices.Unity;
    using uDPI.Common;
    using uDPI.DataTypes;
    using uDPI.Communication;
    using uDPI.Core;
    using uDPI.Log;
    using uDPI.Util;
    using uDPI.Interfaces;
    /// <summary>
    /// Stateless factory with no fields, so every call starts from scratch and gets its own
    /// container, logger and package instances.
    /// </summary>
    public class DeviceFactory
    {
        /// <summary>
        /// Client variant: the fourth argument is an IFrameUi, and unlike the other two methods it
        /// never loads or registers an FDADeviceConfiguration.
        /// </summary>
        public static IClientDevice CreateDevice(uint cultureCode, string deviceTypeName, AssemblyPackageInformation packageInfo, IFrameUi frameUi)
        {
            // CodeBase is a URI string, so Uri.LocalPath turns it into a file-system path and
            // GetDirectoryName keeps only the folder of the executing assembly.
            string basedir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            // If a literal "file:\" prefix is still present after the URI conversion, it is
            // removed so the logger gets a plain directory.
            if(basedir.Contains("file:\\"))
            {
                basedir = basedir.Replace("file:\\", "");
            }
            // The logger is created first because every later step, including the container and
            // package constructors, reports through it.
            uDPI.Log.ILogger logger = new uDPI.Log.Logger("DPI", basedir);
            IDPIContainer container= new DPIContainer(logger);
            IDPIPackage package = new DPIPackage(packageInfo, logger);
            // The type loader is built over the package just created, and the server and model
            // paths later hand this same instance to the FDA configuration.
            ITypeLoader typeLoader= new TypeLoader(package, logger);
            // The container registers itself along with the other three instances, so anything
            // resolved from it can reach the container, logger, package and type loader. These
            // registrations happen before Load and stay in place even when later steps fail.
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIContainer>(container);
            container.RegisterInstanceWithLifetimeManager<uDPI.Log.ILogger>(logger);
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIPackage>(package);
            container.RegisterInstanceWithLifetimeManager<uDPI.Util.ITypeLoader>(typeLoader);
            ////Load the Package for given Device
            bool isPackageLoaded = package.Load();
            // Stays null on every failure path below, so callers must check the result for null
            // rather than expect an exception.
            ClientDevice device = null;
            if(!isPackageLoaded)
            {
                logger.Error("DeviceFactory::CreateDevice: Failed to Load the Package, return null", uDPI.Log.LogType.Application);
                return device;
            }
            ////Get the DeviceRegistry
            string deviceRegistryConfigContent = package.GetFileContent(@"DeviceRegistry.xml");
            // An empty string is handled exactly like missing content: the method logs and returns
            // null.
            if (string.IsNullOrEmpty(deviceRegistryConfigContent))
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to get the device registry content from the configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }

            // Turns the registry XML text into a DeviceTypes object. A null result means the text
            // could not be parsed.
            DeviceTypes deviceRegistry = DeviceTypes.Serialize(deviceRegistryConfigContent);
            if (deviceRegistry == null)
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to serialize the device registry configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }

            // Looks up the entry whose name matches deviceTypeName. A null result means the
            // registry has no such type.
            DeviceType deviceType = deviceRegistry.GetDeviceType(deviceTypeName);
            if (deviceType == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:No device type definition found in Device Registry for DTM {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }
            ////Language type
            if (deviceType?.SupportedLanguages == null || deviceType?.SupportedLanguages.Lanuguages == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }
            // The numeric cultureCode is compared as its decimal string. For example, 1033 matches
            // a Language whose Code is exactly "1033", but not " 1033" or "01033". Find returns
            // the first match, or null when none matches.
            Language lang = deviceType?.SupportedLanguages.Lanuguages.Find((uDPI.DataTypes.Language L) => L.Code.Equals((cultureCode).ToString()));
            if (lang == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            ////CUltureInfo need to be set for deviceObject
            string culture = lang?.Culture;
            // A language entry that matches but has no Culture value still stops creation, because
            // the device constructor needs the culture string.
            if (culture == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            // The device takes ownership of the populated container. It is the only object that
            // keeps the logger, package and type loader alive after this method returns.
            device = new ClientDevice(frameUi, deviceType, container, culture);
            if (device == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Failed to create the server device for device Type {0}", deviceTypeName), uDPI.Log.LogType.Application);
                return null;
            }
            return device;
        }

        /// <summary>
        /// Server variant, told apart from the client overload only by its fourth parameter type. A
        /// call that passes a bare null literal as that argument is therefore ambiguous to the
        /// compiler and needs a cast.
        /// </summary>
        public static IServerDevice CreateDevice(uint cultureCode, string deviceTypeName, AssemblyPackageInformation packageInfo, ICommunicationChannel communicationChannel)
        {
            string basedir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (basedir.Contains("file:\\"))
            {
                basedir = basedir.Replace("file:\\", "");
            }
            uDPI.Log.ILogger logger = new uDPI.Log.Logger("DPI", basedir);
            IDPIContainer container = new DPIContainer(logger);
            IDPIPackage package = new DPIPackage(packageInfo, logger);
            ITypeLoader typeLoader = new TypeLoader(package, logger);
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIContainer>(container);
            container.RegisterInstanceWithLifetimeManager<uDPI.Log.ILogger>(logger);
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIPackage>(package);
            container.RegisterInstanceWithLifetimeManager<uDPI.Util.ITypeLoader>(typeLoader);
            ////Load the Package for given Device
            bool isPackageLoaded = package.Load();
            ServerDevice device = null;
            if (!isPackageLoaded)
            {
                logger.Error("DeviceFactory::CreateDevice: Failed to Load the Package, return null", uDPI.Log.LogType.Application);
                return device;
            }
            
            ////Get the DeviceRegistry
            string deviceRegistryConfigContent = package.GetFileContent(@"DeviceRegistry.xml");
            if (string.IsNullOrEmpty(deviceRegistryConfigContent))
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to get the device registry content from the configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }

            
            
            // Same registry parsing as the client path. A null result again ends creation with
            // null.
            DeviceTypes deviceRegistry = DeviceTypes.Serialize(deviceRegistryConfigContent);
            if(deviceRegistry == null)
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to serialize the device registry configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }

            // The device type must exist before the FDA step below, because that step reads its
            // package information.
            DeviceType deviceType = deviceRegistry.GetDeviceType(deviceTypeName);
            if (deviceType == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:No device type definition found in Device Registry for DTM {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            ////FDA Configuration
            FDADeviceConfiguration fdaConfiguration = new FDADeviceConfiguration(typeLoader, logger);
            // The configuration source comes from the device type's PacakgeInfo.FdaConfiguration.
            // A failed load is only logged and does not stop creation.
            bool isFdaConfigurationLoaded = fdaConfiguration.Load(deviceType.PacakgeInfo.FdaConfiguration);
            if(!isFdaConfigurationLoaded)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Failed to Load the FDADeviceConfiguration for Device Type {0}", deviceTypeName), uDPI.Log.LogType.Application);
            }
            // Registered whether or not Load succeeded, so components that resolve
            // FDADeviceConfiguration from the container may receive one that did not load.
            container.RegisterInstanceWithLifetimeManager<uDPI.Common.FDADeviceConfiguration>(fdaConfiguration);
            ////Language type
            if (deviceType?.SupportedLanguages == null || deviceType?.SupportedLanguages.Lanuguages == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }
            // Same culture match as the client path: cultureCode in decimal text against each
            // Language.Code.
            Language lang = deviceType?.SupportedLanguages.Lanuguages.Find((uDPI.DataTypes.Language L) => L.Code.Equals((cultureCode).ToString()));
            if(lang == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            ////CUltureInfo need to be set for deviceObject
            string culture = lang?.Culture;
            if(culture == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            // A null channel selects the ServerDevice constructor that takes no channel, so a
            // server device can be created without a communication channel.
            if (communicationChannel == null)
            {
                device = new ServerDevice(deviceType, container, culture);
            }
            else
            {
                // With a channel, the same device type, container and culture are passed along
                // with the caller's channel instance.
                device = new ServerDevice(deviceType, container, communicationChannel, culture);
            }
            if (device == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Failed to create the server device for device Type {0}", deviceTypeName), uDPI.Log.LogType.Application);
                return null;
            }
            return device;
        }
        /// <summary>
        /// Model variant: it accepts both a communication channel and an IFrameUi and runs the same
        /// steps as the server path, FDA configuration included. The frameUi reaches the
        /// DeviceModel whichever constructor is chosen below.
        /// </summary>
        public static DeviceModel CreateDeviceModel(uint cultureCode, string deviceTypeName, AssemblyPackageInformation packageInfo, ICommunicationChannel communicationChannel, IFrameUi frameUi)
        {
            string basedir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (basedir.Contains("file:\\"))
            {
                basedir = basedir.Replace("file:\\", "");
            }
            uDPI.Log.ILogger logger = new uDPI.Log.Logger("DPI", basedir);
            IDPIContainer container = new DPIContainer(logger);
            IDPIPackage package = new DPIPackage(packageInfo, logger);
            ITypeLoader typeLoader = new TypeLoader(package, logger);
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIContainer>(container);
            container.RegisterInstanceWithLifetimeManager<uDPI.Log.ILogger>(logger);
            container.RegisterInstanceWithLifetimeManager<uDPI.Core.IDPIPackage>(package);
            container.RegisterInstanceWithLifetimeManager<uDPI.Util.ITypeLoader>(typeLoader);
            ////Load the Package for given Device
            bool isPackageLoaded = package.Load();
            // Declared as DeviceModel so that each early return hands back a null of the method's
            // own return type.
            DeviceModel device = null;
            if (!isPackageLoaded)
            {
                logger.Error("DeviceFactory::CreateDevice: Failed to Load the Package, return null", uDPI.Log.LogType.Application);
                return device;
            }

            ////Get the DeviceRegistry
            string deviceRegistryConfigContent = package.GetFileContent(@"DeviceRegistry.xml");
            if (string.IsNullOrEmpty(deviceRegistryConfigContent))
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to get the device registry content from the configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }



            DeviceTypes deviceRegistry = DeviceTypes.Serialize(deviceRegistryConfigContent);
            if (deviceRegistry == null)
            {
                logger.Error("DeviceFactory::CreateDevice:Failed to serialize the device registry configuration, return null", uDPI.Log.LogType.Application);
                return device;
            }

            DeviceType deviceType = deviceRegistry.GetDeviceType(deviceTypeName);
            if (deviceType == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:No device type definition found in Device Registry for DTM {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            ////FDA Configuration
            FDADeviceConfiguration fdaConfiguration = new FDADeviceConfiguration(typeLoader, logger);
            // As in the server path, a failed FDA load is logged and creation continues.
            bool isFdaConfigurationLoaded = fdaConfiguration.Load(deviceType.PacakgeInfo.FdaConfiguration);
            if (!isFdaConfigurationLoaded)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Failed to Load the FDADeviceConfiguration for Device Type {0}", deviceTypeName), uDPI.Log.LogType.Application);
            }
            // Registered before the language checks, so an FDA configuration sits in the container
            // even when a later culture step returns null.
            container.RegisterInstanceWithLifetimeManager<uDPI.Common.FDADeviceConfiguration>(fdaConfiguration);
            ////Language type
            if (deviceType?.SupportedLanguages == null || deviceType?.SupportedLanguages.Lanuguages == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }
            // The first Language whose Code equals the decimal text of cultureCode wins. If
            // several entries share a code, the later ones are never used.
            Language lang = deviceType?.SupportedLanguages.Lanuguages.Find((uDPI.DataTypes.Language L) => L.Code.Equals((cultureCode).ToString()));
            if (lang == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            ////CUltureInfo need to be set for deviceObject
            string culture = lang?.Culture;
            if (culture == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Unable to get the supported language for device {0}, returning false", deviceTypeName), uDPI.Log.LogType.Application);
                return device;
            }

            // The channel decides the constructor: with a null channel the DeviceModel is built
            // without one, otherwise the channel is passed in before the culture and frameUi.
            if (communicationChannel == null)
            {
                device = new DeviceModel(deviceType, container, culture, frameUi);
            }
            else
            {
                device = new DeviceModel(deviceType, container, communicationChannel, culture, frameUi);
            }
            if (device == null)
            {
                logger.Error(string.Format("DeviceFactory::CreateDevice:Failed to create the deviceModel for device Type {0}", deviceTypeName), uDPI.Log.LogType.Application);
                return null;
            }
            // On success the caller gets the model, which holds the container with all five
            // registered instances.
            return device;
        }
    }
}
