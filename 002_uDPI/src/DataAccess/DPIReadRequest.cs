/*
 * Queued read job holding the specifiers to read, the caller's context, an optional device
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
    public class DPIReadRequest : DPIRequest
    {
        public DpiList<ReadSpecifier> ReadSpecifiers { get; private set; }
        public DeviceReadCallback ReadCallback { get; private set; }

        /// <summary>
        /// DataSource.BeginRead passes null for readCallback, so requests it queues complete only
        /// through asyncResult.
        /// </summary>
        public DPIReadRequest(DpiList<ReadSpecifier> readSpecifier, OperationContext context, DeviceReadCallback readCallback, DpiAsyncOperation asyncResult)
        {
            this.ReadSpecifiers = readSpecifier;
            this.Context = context;
            this.ReadCallback = readCallback;
            this.AsyncResult = asyncResult;
        }
    }
}
