/*
 * The SD-3 feature: enabled when the device's identity parameters, as last read, name an SD-3
 * (device type code SD3DeviceType and model SD3Model). The FDA configuration's featureSection
 * names it; FeatureManager creates it and hands it the identity values it reads.
 */
using System;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Feature;
using uDPI.Log;

namespace DeviceSD3.BL
{
    public class SD3Feature : FeatureBase
    {
        private const string DEVICE_TYPE_CODE = "DeviceTypeCode";
        private const string MODEL = "Model";

        private object _DeviceTypeCode = null;
        private object _Model = null;

        public SD3Feature(string name, string value, IDeviceBase device, ILogger logger)
            : base(name, device, logger)
        {
        }

        public override DpiList<ReadSpecifier> GetFeatureItems()
        {
            return new DpiList<ReadSpecifier>() { new ReadSpecifier(DEVICE_TYPE_CODE), new ReadSpecifier(MODEL) };
        }

        public override void UpdateFeatureValues(DpiList<ReadResult> readResults)
        {
            bool wasEnabled = IsFeatureEnabled(_Name);
            foreach (ReadResult readResult in readResults)
            {
                if (readResult == null || readResult.IsStatusBad())
                {
                    continue;
                }
                if (readResult.Name == DEVICE_TYPE_CODE)
                {
                    _DeviceTypeCode = readResult.GetValue();
                }
                else if (readResult.Name == MODEL)
                {
                    _Model = readResult.GetValue();
                }
            }
            if (wasEnabled != IsFeatureEnabled(_Name) && _FeatureValueChanged != null)
            {
                _FeatureValueChanged(_Name);
            }
        }

        public override bool IsFeatureEnabled(string name)
        {
            return _DeviceTypeCode != null && Convert.ToInt64(_DeviceTypeCode) == DeviceTypeValue.SD3DeviceType
                && SwitchDeviceModel.SD3Model.Equals(_Model);
        }
    }
}
