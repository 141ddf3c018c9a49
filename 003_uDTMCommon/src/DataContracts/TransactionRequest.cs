using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the base class for the ProtocolTransactionRequest classes.
    /// </summary>
    public abstract class TransactionRequest : IDisposable
    {
        /// <summary>
        /// Gets or sets the transaction request Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the device address.
        /// </summary>
        public string DeviceAddress { get; set; }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public virtual void Dispose()
        {

        }
    }


}
