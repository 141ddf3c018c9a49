using System;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;

namespace uDPI.Communication
{
    public interface IOnlineCommunicationChannel : ICommunicationChannel
    {
        IAsyncResult BeginTransaction(TransactionRequest transactionRequest, AsyncCallback asyncCallback, object asyncState);

        TransactionResponse EndTransaction(IAsyncResult asyncResult);

        void CancelTransaction(IAsyncResult asyncResult);
    }
}
