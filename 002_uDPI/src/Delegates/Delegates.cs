/*
 * Callback and event signatures shared across the package. They cover data item value changes,
 * subscription results, completion of device reads and writes, popup and method launching, online
 * state, and feature and formatter notifications.
 */
using uDPI.Common;
using uDPI.Data;
using uDPI.DataTypes;
namespace uDPI.Delegates
{
    public delegate void DataItemValueChangedEventDelegate(object sender, DataItemEventArgs eventArgs);

    public delegate void DeviceSubscriptionEventDelegate(object sender, ReadResultItemsEventArgs eventArgs);

    public delegate void DeviceReadCallback(DpiList<ReadResult> response);

    public delegate void DeviceWriteCallback(DpiList<WriteResult> response);

    public delegate void ShowPopupDelegate(string popupName);

    public delegate void ShowMethodDelegate(string methodPopupName);

    /// <summary>
    /// This delegate and CancelEventHandler return bool. When several handlers are attached,
    /// invoking the delegate yields only the last handler's result.
    /// </summary>
    public delegate bool DeviceConfigurationChangeEventDelegate(string counterParameter);

    public delegate bool CancelEventHandler();
        
    public delegate void OnlineStateChangeEventDelegate(bool state);

    public delegate void FeatureValueChangedDelegate(string featureName);

    public delegate void FeaturesReadCompleteDelegate();

    public delegate void FormatterValueChangedDelegate(string formatterName);

    public delegate void FormattersReadCompleteDelegate();
    
}
