/*
 * Holds a device read reply as three strings, each null after the empty constructor.
 */
namespace uDTM.Common.DataContracts
{
    public class DeviceReadResponse
    {
        public string StatusCode { get; set; }
        public string ReadResponseItems { get; set; }
        public string DiagnosticInfo { get; set; }

        public DeviceReadResponse()
        {
        }
    }
}
