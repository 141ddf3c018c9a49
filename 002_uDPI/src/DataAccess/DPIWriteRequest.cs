/*
 * Queued write job holding the specifiers to write, the caller's context, an optional device
 * callback and the async operation to complete. Context and AsyncResult are inherited from
 * DPIRequest.
 */
using uDPI.DataTypes;
using uDPI.Util;
using uDPI.Delegates;
using uDPI.DataTypes.DataValues;
using uDPI.Common;

namespace uDPI.DataAccess
{
    public class DPIWriteRequest : DPIRequest
    {
        public DpiList<WriteSpecifier> WriteSpecifiers { get; private set; }
        public DeviceWriteCallback WriteCallback { get; private set; }


        /// <summary>
        /// DataSource.BeginWrite passes null for writeCallback, so its requests complete only
        /// through asyncResult.
        /// </summary>
        public DPIWriteRequest(DpiList<WriteSpecifier> writeSpecifier, OperationContext context, DeviceWriteCallback writeCallback, DpiAsyncOperation asyncResult)
        {
            this.WriteSpecifiers = writeSpecifier;
            this.Context = context;
            this.WriteCallback = writeCallback;
            this.AsyncResult = asyncResult;
        }
    }
}
