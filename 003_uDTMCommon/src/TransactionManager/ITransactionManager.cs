using System;
using uDTM.Common.DataContracts;

namespace uDTM.Common.TransactionManager
{
    public interface ITransactionManager : IDisposable
    {
        /// <summary>
        /// Starts the transaction manager.
        /// </summary>
        /// <returns> Whether the transaction manager has started successfully</returns>
        bool Start();

        /// <summary>
        /// Stops the transaction manager.
        /// </summary>
        /// <returns> Whether the transaction manager has stopped successfully</returns>
        bool Stop();

        IAsyncResult BeginTransactions(TransactionRequest transactionRequest, AsyncCallback callback, object asyncState);

        TransactionResponse EndTransaction(IAsyncResult asyncResult);

        void CancelTransaction(IAsyncResult asyncResult);

        void HandleTransactionResponse(System.EventArgs responseEventArg);
    }
}
