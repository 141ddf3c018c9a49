using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the base class for the ProtocolTransactionResponse classes.
    /// </summary>
    public abstract class TransactionResponse : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the TransactionResponse class.
        /// </summary>
        public TransactionResponse()
        {
        }

        /// <summary>
        /// Gets the error information.
        /// </summary>
        public CommunicationError ErrorInformation { get; set; }

        /// <summary>
        /// Gets or sets the transaction response Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {

        }
    }
}
