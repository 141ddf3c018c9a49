/*
 * Stand-in for the frame application's UI (IFrameUi), which this machine lacks. Message boxes
 * answer with a preset result and are kept; progress and audit-trail notifications are kept;
 * LaunchPopup and LaunchMethod raise ShowPopup and ShowMethod; Read and Write pass the request to
 * the DTM's server device, as the frame does, and give its results.
 */
using System;
using System.Collections.Generic;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.Delegates;
using uDPI.Device;
using uDPI.Interfaces;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;

namespace Frame
{
    public class FrameUi : IFrameUi
    {
        public event ShowPopupDelegate ShowPopup;

        public event ShowMethodDelegate ShowMethod;

        public MessageBoxResult MessageBoxAnswer { get; set; }

        public List<string> MessageBoxes { get; } = new List<string>();

        public List<ProgressInfo> Progress { get; } = new List<ProgressInfo>();

        public List<DpiList<AuditTrailNotification>> AuditTrail { get; } = new List<DpiList<AuditTrailNotification>>();

        public bool Observer { get; set; }

        public IServerDevice ServerDevice { get; set; }

        public void NotifyAuditTrailEvents(DpiList<AuditTrailNotification> auditTrailNotifications, string additionalDescription, bool isOnlineNotification)
        {
            AuditTrail.Add(auditTrailNotifications);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText)
        {
            MessageBoxes.Add(messageBoxText);
            return MessageBoxAnswer;
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption)
        {
            return ShowMessageBox(messageBoxText);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button)
        {
            return ShowMessageBox(messageBoxText);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType)
        {
            return ShowMessageBox(messageBoxText);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType, MessageBoxResult defaultResult)
        {
            return ShowMessageBox(messageBoxText);
        }

        public Guid ShowProgress(string message, CancelEventHandler cancelCallback)
        {
            Progress.Add(new ProgressInfo(0) { Message = message });
            return Guid.NewGuid();
        }

        public bool IsObserver()
        {
            return Observer;
        }

        public void UpdateProgress(ProgressInfo progressInfo)
        {
            Progress.Add(progressInfo);
        }

        public void EndShowProgress(ProgressInfo progressInfo)
        {
            Progress.Add(progressInfo);
        }

        public void LaunchPopup(string popupName)
        {
            ShowPopup?.Invoke(popupName);
        }

        public void LaunchMethod(string methodName)
        {
            ShowMethod?.Invoke(methodName);
        }

        public void Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, out DpiList<ReadResult> valueResultCollection)
        {
            DpiList<ReadResult> results = null;
            IAsyncResult asyncResult = ServerDevice.Read(context, itemsToRead, R => results = R, null, null);
            asyncResult.AsyncWaitHandle.WaitOne();
            valueResultCollection = results;
        }

        public void Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, out DpiList<WriteResult> resultCollection)
        {
            DpiList<WriteResult> results = null;
            IAsyncResult asyncResult = ServerDevice.Write(context, itemsToWrite, R => results = R, null, null);
            asyncResult.AsyncWaitHandle.WaitOne();
            resultCollection = results;
        }

        public void Dispose()
        {
        }
    }
}
