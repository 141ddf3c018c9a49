/*
 * The client-side view of a device. On top of the shared IDeviceBase services, it holds the UI
 * pieces: the control factory, the UI configuration, widgets, the frame and validators. It also
 * keeps data items found or created by name for an OperationMode, and it handles user interaction
 * through message boxes and a progress display. Changes to the online state are announced through
 * OnlineStateChangedEvent.
 */
using System;
using uDPI.Common;
using uDPI.Configuration;
using uDPI.Data;
using uDPI.Delegates;
using uDPI.DataTypes;
using uDPI.Interfaces;
using uDPI.UI;
using uDPI.UI.Validators;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;

namespace uDPI.Device
{
    public interface IClientDevice : IDeviceBase
    {
        IControlFactory ControlFactory { get; }

        UIConfiguration UIConfiguration { get; }

        Log.ILogger Logger { get; }

        WidgetCollection WidgetCollection { get; }

        IFrameUi FrameUi { get; }

        Boolean IsObserver { get; }

        IValidatorManager ValidatorManager { get; }

        /// <summary>
        /// Widgets are added, found by name, refreshed and removed through these members rather
        /// than by editing WidgetCollection directly.
        /// </summary>
        void AddWidget(IWidgetController widget);

        void RemoveWidget(IWidgetController widget);

        IWidgetController GetWidget(string name);

        void RefreshWidgets();

        void RemoveAllWidgets();
 
        void LaunchPopup(string popupName);

        void LaunchMethod(string methodName);

        /// <summary>
        /// Both ways of obtaining a data item take an OperationMode, so the same name can be bound
        /// for online or offline use.
        /// </summary>
        IDataItem CreateBindableDataItem(string dataItemName, OperationMode operationMode);

        IValidator GetValidator(string name);

        IDataItem GetOrCreateDataItem(string name, OperationMode mode);

        void AddDataItem(IDataItem variable);

        IDataItem GetDataItem(string name);

        bool HasItem(string name);

        void RefreshFormattedValue();

        event OnlineStateChangeEventDelegate OnlineStateChangedEvent;

        /// <summary>
        /// Passes a list of audit trail notifications with a description, and a flag telling
        /// whether they come from online work.
        /// </summary>
        void NotifyAuditTrailEvents(DpiList<AuditTrailNotification> auditTrailNotification, String description,
                                    bool isOnlineNotification);

        MessageBoxResult ShowMessageBox(String messageBoxText);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button);

        MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType);

        /// <summary>
        /// The fullest overload also sets the result to assume by default. The shorter overloads
        /// leave out options from the end.
        /// </summary>
        MessageBoxResult ShowMessageBox(string msgContent, string title, MessageButtons msgBoxBtn, MessageType msgType, MessageBoxResult defaultResult);

        // Show the progress Bar. Will return the TAG
        Guid ShowProgress(string message, CancelEventHandler cancelCallback);

        // Update the progress.
        void UpdateProgress(ProgressInfo progressInfo);

        // End progress
        void EndShowProgress(ProgressInfo progressInfo);

        /// <summary>
        /// Takes the same bool that OnlineStateChangedEvent handlers receive.
        /// </summary>
        void OnOnlineStateChange(bool state);
    }
}
