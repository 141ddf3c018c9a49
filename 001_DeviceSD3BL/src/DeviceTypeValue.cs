/*
 * Holds the integer type code that identifies this device across the business layer.
 */
namespace DeviceSD3.BL
{
    public class DeviceTypeValue
    {
        public const int SD3DeviceType = 0xE481;
    }
}
