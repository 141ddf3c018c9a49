/*
 * Holds a device write reply as three string properties, and the empty constructor leaves each of
 * them null.
 */
namespace uDTM.Common.DataContracts
{
    public class DeviceWriteResponse
    {        
        public string StatusCode { get; set; }        
        public string WriteResponseItems { get; set; }        
        public string DiagnosticInfo { get; set; }

        public DeviceWriteResponse()
        {
        }
    }
}
