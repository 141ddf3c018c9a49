using System;
using uDTM.Common.DataContracts;

namespace uDTM.Common.DtmCommunication
{
    /// <summary>
    /// Provides the set of interface methods to read and write data to the respective
    /// device via Host.
    /// </summary>
    public interface IOfflineCommunication
    {
        /// <summary>
        /// Starts a Asynchronous operation to Read the data Object from the respective
        /// device through Host.
        /// </summary>
        /// <param name="readRequest">readRequest</param>
        /// <param name="asyncCallback">asyncCallback</param>
        /// <param name="asyncState">asyncState</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult BeginRead(ReadSpecifier readRequest, AsyncCallback asyncCallback, object asyncState);
        
        /// <summary>
        /// Waits for the pending asynchronous read to complete.
        /// </summary>
        /// <param name="asyncResult"> Async call result </param>
        /// <returns>read result</returns>
        ReadResult EndRead(IAsyncResult asyncResult);

        /// <summary>
        /// Starts a Asynchronous operation to write the data Object values to the respective
        /// device.
        /// </summary>
        /// <param name="writeRequest">writeRequest</param>
        /// <param name="asyncCallback">asyncCallback</param>
        /// <param name="asyncState">asyncState</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult BeginWrite(WriteSpecifier writeRequest, AsyncCallback asyncCallback, object asyncState);
        /// <summary>
        /// Waits for the pending asynchronous write to complete.
        /// </summary>
        /// <param name="asyncResult">asyncResult</param>
        /// <returns>Write Result </returns>
        WriteResult EndWrite(IAsyncResult asyncResult);
    }

    /// <summary>
    /// Defines the methods for starting a asynchronous communication to send requests to
    /// a specific device through Communication server.
    /// </summary>
    public interface IOnlineCommunication
    {
		
        /// <summary>
        /// Starts a Asynchronous transactions communication for the respective device
        /// through communication server.
        /// </summary>
        /// <param name="transactionRequest">Transaction request</param>
        /// <param name="callback">asynchronous callback</param>
        /// <param name="asyncState">asyncState</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult BeginTransaction(TransactionRequest transactionRequest, AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Waits for the pending asynchronous transactions communication to complete.
        /// </summary>
        /// <param name="asyncResult">asyncResult</param>
        /// <returns>Transaction response</returns>
        TransactionResponse EndTransaction(IAsyncResult asyncResult);

        /// <summary>
        /// Cancels an asynchronous operation currently in process.
        /// </summary>
        /// <param name="asyncResult">asyncResult</param>
        void CancelTransaction(IAsyncResult asyncResult);
    }
}
