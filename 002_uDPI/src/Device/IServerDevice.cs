/*
 * Server-side device control. Communication is switched on over an online channel and switched off
 * again. Uploads and downloads run asynchronously with progress, abort and error callbacks. Each
 * Begin call comes in two forms: one without an item list, and one with an explicit list of
 * ReadSpecifiers. Either form's IAsyncResult goes to the matching End call, which returns success,
 * or to CancelUploadDownload.
 */
using System;
using uDPI.Communication;
using uDPI.DataTypes;
using ProgressCallback = uDTM.Common.ProgressCallback;
using AbortCallback = uDTM.Common.AbortCallback;
using ErrorCallback = uDTM.Common.ErrorCallback;

namespace uDPI.Device
{
    public interface IServerDevice : IDeviceBase
    {
        bool EnableCommunication(IOnlineCommunicationChannel communicationChannel);

        bool DisableCommunication();

        IAsyncResult BeginUpload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback,
                                 ErrorCallback errorCallback, AsyncCallback callback, object asyncState);

        IAsyncResult BeginUpload(Guid invokeId, DpiList<ReadSpecifier> uploadItems, ProgressCallback progressCallback, AbortCallback abortCallback,
                                 ErrorCallback errorCallback, AsyncCallback callback, object asyncState);

        bool EndUpload(IAsyncResult asyncResult);

        IAsyncResult BeginDownload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback,
                                   ErrorCallback errorCallback, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Download items are ReadSpecifiers, the same type that
        /// FDADeviceConfiguration.GetDownloadItems returns.
        /// </summary>
        IAsyncResult BeginDownload(Guid invokeId, DpiList<ReadSpecifier> downloadItems, ProgressCallback progressCallback, AbortCallback abortCallback,
                                   ErrorCallback errorCallback, AsyncCallback callback, object asyncState);

        bool EndDownload(IAsyncResult asyncResult);

        void CancelUploadDownload(IAsyncResult asyncResult);
    }
}
