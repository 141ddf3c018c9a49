using System;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.Delegates;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;

namespace uDPI.Interfaces
{
    /// <summary>
    /// Interface of the frame user interface.
    /// </summary>
    public interface IFrameUi : IDisposable
    {
        /// <summary>
        /// Event triggered when a popup should be shown.
        /// </summary>
        event ShowPopupDelegate ShowPopup;

        /// <summary>
        /// Event triggered when a method should be shown.
        /// </summary>
        event ShowMethodDelegate ShowMethod;

        /// <summary>
        /// Notifies the audit trail events.
        /// </summary>
        /// <param name="auditTrailNotifications">The audit trail notifications.</param>
        /// <param name="additionalDescription">The additional description.</param>
        /// <param name="isOnlineNotification">if set to true the notification is online.</param>
        void NotifyAuditTrailEvents(DpiList<AuditTrailNotification> auditTrailNotifications, string additionalDescription, bool isOnlineNotification);

        MessageBoxResult ShowMessageBox(string messageBoxText);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType, MessageBoxResult defaultResult);

        /// <summary>
        /// Shows the progress.
        /// </summary>
        /// <param name="message">The progress message.</param>
        /// <param name="cancelCallback">The callback invoked when the progress is cancelled.</param>
        /// <returns>The id of the active progress.</returns>
        Guid ShowProgress(string message, CancelEventHandler cancelCallback);

        /// <summary>
        /// Determines whether the frame is an observer.
        /// </summary>
        /// <returns>true if the frame is an observer, false otherwise.</returns>
        bool IsObserver();

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="progressInfo">The progress info.</param>
        void UpdateProgress(ProgressInfo progressInfo);

        /// <summary>
        /// Ends showing the progress.
        /// </summary>
        /// <param name="progressInfo">The progress info.</param>
        void EndShowProgress(ProgressInfo progressInfo);

        /// <summary>
        /// Launches the popup.
        /// </summary>
        /// <param name="popupName">Name of the popup.</param>
        void LaunchPopup(string popupName);

        /// <summary>
        /// Launches the method.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        void LaunchMethod(string methodName);

        /// <summary>
        /// Reads the specified items.
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <param name="itemsToRead">The items to read.</param>
        /// <param name="valueResultCollection">The read results.</param>
        void Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, out DpiList<ReadResult> valueResultCollection);

        /// <summary>
        /// Writes the specified items.
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <param name="itemsToWrite">The items to write.</param>
        /// <param name="resultCollection">The write results.</param>
        void Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, out DpiList<WriteResult> resultCollection);
    }
}
