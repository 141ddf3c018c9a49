using System;
using System.Threading;
using uDTM.Common;
using uDTM.Common.DataContracts;
using uDTM.Common.TransactionManager;
using Xunit;

namespace DeviceSD3.Tests
{
    // A caller's transaction manager: a worker thread runs the queue, and each request not
    // cancelled is answered with an echo from the pool, as a device response would arrive.
    public class EchoTransactionManager : TransactionManager
    {
        public EchoTransactionManager() : base("COM1", null) { }

        public override bool Start()
        {
            new Thread(ProcessTransactionRequest) { IsBackground = true }.Start();
            return true;
        }

        protected override bool ExecuteRequest()
        {
            AsyncOperation ao = (AsyncOperation)_CurrentRequestHandler.AsyncResultRef;
            try { ao.ThrowIfCancellationRequested(); }
            catch (AsyncOperationCancelledException e) { ao.HandleException(e); return false; }
            ThreadPool.QueueUserWorkItem(s => HandleTransactionResponse(EventArgs.Empty));
            return true;
        }

        public override void HandleTransactionResponse(EventArgs responseEventArg)
        {
            HartTransactionRequest request = (HartTransactionRequest)_CurrentRequestHandler.TransactionRequest;
            _CurrentRequestHandler.TransactionResponse = new HartTransactionResponse { Id = request.Id, CommandNumber = request.CommandNumber };
            _CurrentRequestHandler.HandleResponse();
            SignalTransactionEvent();
        }
    }

    public class UdtmCommonTests
    {
        [Fact]
        public void TransactionManagerAnswersQueuedTransactionsAndCancelsOne()
        {
            EchoTransactionManager tm = new EchoTransactionManager();
            IAsyncResult cancelled = tm.BeginTransactions(new HartTransactionRequest { Id = "1" }, null, null);
            IAsyncResult answered = tm.BeginTransactions(new HartTransactionRequest { Id = "2", CommandNumber = 3 }, null, null);
            tm.CancelTransaction(cancelled);
            tm.Start();
            Assert.Throws<AsyncOperationCancelledException>(() => tm.EndTransaction(cancelled));
            Assert.Equal(3, ((HartTransactionResponse)tm.EndTransaction(answered)).CommandNumber);
            tm.Stop();
        }

        [Fact]
        public void EndTransactionRunsTheCallerCallbackOnce()
        {
            SemaphoreSlim calls = new SemaphoreSlim(0);
            EchoTransactionManager tm = new EchoTransactionManager();
            tm.Start();
            tm.EndTransaction(tm.BeginTransactions(new HartTransactionRequest(), ar => calls.Release(), null));
            Assert.True(calls.Wait(10000));
            Assert.False(calls.Wait(1000));
            tm.Stop();
        }
    }
}
