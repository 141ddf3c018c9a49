/*
 * The start of the SD-3 DTM, which the frame application calls. It creates the SD-3 device from
 * the package that this assembly's folder holds and initializes it: the server device on the
 * frame's communication channel, the client device for the frame's UI.
 */
using System.IO;
using uDPI.Communication;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Interfaces;

namespace DeviceSD3.BL
{
    public static class SD3Dtm
    {
        /// <summary>
        /// Gives the initialized server device, or null when it can't be created or initialized.
        /// </summary>
        public static IServerDevice StartServerDevice(uint cultureCode, ICommunicationChannel communicationChannel)
        {
            return Initialize(DeviceFactory.CreateDevice(cultureCode, SwitchDeviceModel.SD3Model, Package, communicationChannel));
        }

        /// <summary>
        /// Gives the initialized client device, or null when it can't be created or initialized.
        /// </summary>
        public static IClientDevice StartClientDevice(uint cultureCode, IFrameUi frameUi)
        {
            return Initialize(DeviceFactory.CreateDevice(cultureCode, SwitchDeviceModel.SD3Model, Package, frameUi));
        }

        private static AssemblyPackageInformation Package
        {
            get { return new AssemblyPackageInformation(Path.GetDirectoryName(typeof(SD3Dtm).Assembly.Location)); }
        }

        private static T Initialize<T>(T device) where T : class, IDeviceBase
        {
            if (device != null && !device.Initialize())
            {
                device.Dispose();
                device = null;
            }
            return device;
        }
    }
}
