using System;
using System.Threading;
using uDPI.Common;
using uDPI.Util;

namespace uDPI.DataAccess
{
    /// <summary>
    /// A queued read or write request. Requests order by their context's priority, Critical
    /// first, and in the order they were made where the priority is the same.
    /// </summary>
    public class DPIRequest : IComparable<DPIRequest>
    {
        private static long _LastOrder = 0;
        private readonly long _Order = Interlocked.Increment(ref _LastOrder);

        public OperationContext Context { get; protected set; }

        public DpiAsyncOperation AsyncResult { get; protected set; }

        public int CompareTo(DPIRequest other)
        {
            int byPriority = Context.Priority.CompareTo(other.Context.Priority);
            return byPriority != 0 ? byPriority : _Order.CompareTo(other._Order);
        }
    }
}
