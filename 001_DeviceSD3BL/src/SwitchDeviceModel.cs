/*
 * Holds the model name string; the struct is internal, so it is visible only within this assembly.
 */
namespace DeviceSD3.BL
{
    struct SwitchDeviceModel
    {
        public const string SD3Model = "SD-3";
    }
}
