/*
 * Services and operations shared by client and server devices: the container, package, type
 * loader, device configuration, resources, features and formatters. Reads and writes run
 * asynchronously and take both a typed result callback and a standard AsyncCallback. Feature
 * checks and formatted text are also available directly.
 */
using System;
using uDPI.Common;
using uDPI.Configuration;
using uDPI.Core;
using uDPI.Delegates;
using uDPI.DataTypes;
using uDPI.Feature;
using uDPI.Formatters;
using uDPI.Localization;

namespace uDPI.Device
{
    public interface IDeviceBase : IDisposable
    {
        IDPIContainer Container { get; }

        DeviceType DeviceDefinition { get; }

        IDPIPackage Package { get; }

        uDPI.Util.ITypeLoader TypeLoader { get; }

        FDADeviceConfiguration FDADeviceConfiguration { get; }

        IResourceProvider ResourceProvider { get; }

        IFeatureManager FeatureManager { get; }
        
        IFormatterManager FormatterManager { get; }

        bool Initialize();

        IAsyncResult Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback readCallback, AsyncCallback callback, object asyncState);

        IAsyncResult Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback writeCallback, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Cancelling needs the request's IAsyncResult and also the OperationMode it ran under.
        /// </summary>
        void CancelRequest(IAsyncResult asyncResult, OperationMode operationMode);

        bool IsFeatureEnabled(string name);

        bool IsFeatureSetMatch(string exprn);

        string GetFormattedText(String formatterType, Object value, String displayFormat);
    }
}
