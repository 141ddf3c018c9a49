/*
 * Adds request and response transactions to the base channel. The IAsyncResult from
 * BeginTransaction identifies the transaction both to EndTransaction and to CancelTransaction.
 */
using System;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using uDTM.Common.DataContracts;

namespace uDPI.Communication
{
    public interface IOnlineCommunicationChannel : ICommunicationChannel
    {
        IAsyncResult BeginTransaction(TransactionRequest transactionRequest, AsyncCallback asyncCallback, object asyncState);

        TransactionResponse EndTransaction(IAsyncResult asyncResult);

        void CancelTransaction(IAsyncResult asyncResult);
    }
}
