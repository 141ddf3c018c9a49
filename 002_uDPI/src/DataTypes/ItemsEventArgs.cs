/*
 * Event arguments for item traffic; only the read-result kind carries data, the results one
 * subscription read delivered.
 */
using System;

namespace uDPI.DataTypes
{
    /// <summary>
    /// Carries the results of a subscription read.
    /// </summary>
    public class ReadResultItemsEventArgs : EventArgs
    {
        public ReadResultItemsEventArgs(DpiList<ReadResult> response)
        {
            Response = response;
        }

        public DpiList<ReadResult> Response { get; private set; }
    }

    /// <summary>
    /// These three carry nothing.
    /// </summary>
    public class ReadItemsEventArgs : EventArgs
    {
    }

    public class WriteItemsEventArgs : EventArgs
    {
    }

    public class WriteResultItemsEventArgs : EventArgs
    {
    }
}
