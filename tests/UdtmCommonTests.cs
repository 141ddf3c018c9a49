/*
 * Drives the uDTM job manager, async operation, cancellation token and transaction manager through
 * caller-side subclasses. EchoTransactionManager supplies the worker loop and the answers, and
 * EchoJob supplies a job body whose timing a test controls through Gate. The tests check results,
 * callbacks, exceptions and cancellation through the managers' Begin and End calls.
 */
using System;
using System.Threading;
using uDTM.Common;
using uDTM.Common.DataContracts;
using uDTM.Common.JobManager;
using uDTM.Common.TransactionManager;
using Xunit;

namespace DeviceSD3.Tests
{
    // A caller's transaction manager: a worker thread runs the queue, and each request not
    // cancelled is answered with an echo from the pool, as a device response would arrive.
    public class EchoTransactionManager : TransactionManager
    {
        /// <summary>
        /// The port name and the null second argument are passed to the base as given.
        /// </summary>
        public EchoTransactionManager() : base("COM1", null) { }

        public override bool Start()
        {
            // The thread is a background thread, so the queue loop does not keep the test process
            // alive. Requests begun before Start wait in the queue until this loop runs.
            new Thread(ProcessTransactionRequest) { IsBackground = true }.Start();
            return true;
        }

        protected override bool ExecuteRequest()
        {
            AsyncOperation ao = (AsyncOperation)_CurrentRequestHandler.AsyncResultRef;
            // A request cancelled while queued fails its operation with the cancellation exception
            // and returns false, so no response is queued for it.
            try { ao.ThrowIfCancellationRequested(); }
            catch (AsyncOperationCancelledException e) { ao.HandleException(e); return false; }
            // Answering from the pool returns control to the loop first, the way a device response
            // would arrive later.
            ThreadPool.QueueUserWorkItem(s => HandleTransactionResponse(EventArgs.Empty));
            return true;
        }

        public override void HandleTransactionResponse(EventArgs responseEventArg)
        {
            HartTransactionRequest request = (HartTransactionRequest)_CurrentRequestHandler.TransactionRequest;
            // The response copies Id and CommandNumber so a test can match it to the request.
            // HandleResponse completes the request before SignalTransactionEvent lets the loop
            // take the next one.
            _CurrentRequestHandler.TransactionResponse = new HartTransactionResponse { Id = request.Id, CommandNumber = request.CommandNumber };
            _CurrentRequestHandler.HandleResponse();
            SignalTransactionEvent();
        }
    }

    // A caller's job: once its gate is open it completes with its input, or fails if cancelled.
    public class EchoJob : Job
    {
        /// <summary>
        /// Created open, so jobs run at once unless a test calls Reset first.
        /// </summary>
        public readonly ManualResetEvent Gate = new ManualResetEvent(true);
        public object Input, Progress;
        public Exception Failure;

        public EchoJob(IJobManager jobManager) : base(jobManager) { }

        public EchoJob(Guid jobId, IJobManager jobManager) : base(jobId, jobManager) { }

        protected override void Execute()
        {
            AsyncOperation<object> ao = (AsyncOperation<object>)_AsyncResult;
            Gate.WaitOne(10000);
            // A set Failure is thrown out of Execute, not passed to HandleException; the test
            // expects EndJob to rethrow that same instance.
            if (Failure != null) throw Failure;
            // Cancellation is checked only after the gate opens, so a cancel issued while the job
            // waits still takes effect.
            try { ThrowIfCancellationRequested(); ao.Complete(Input); }
            catch (AsyncOperationCancelledException e) { ao.HandleException(e); }
        }

        public override void NotifyProgress(object progressInfo) { Progress = progressInfo; }

        /// <summary>
        /// Returns Input at once, without waiting on Gate.
        /// </summary>
        public override object PerformSyncRequestWithResult() { return Input; }
    }

    public class UdtmCommonTests
    {
        [Fact]
        public void JobManagerBeginsAndEndsCallersJobs()
        {
            JobManager jm = new JobManager();
            EchoJob withResult = (EchoJob)jm.CreateJob(typeof(EchoJob));
            Job withoutResult = jm.CreateJob(Guid.NewGuid(), typeof(EchoJob));
            withResult.Input = "done";
            ManualResetEvent called = new ManualResetEvent(false);
            // The callback and the state object are expected to reach the caller unchanged through
            // the returned IAsyncResult.
            IAsyncResult ar = jm.BeginJob(withResult.JobId, r => called.Set(), "state");
            jm.BeginJob(withoutResult.JobId, null, null);
            Assert.Equal("done", jm.EndJobWithResult(withResult.JobId));
            jm.EndJob(withoutResult.JobId);
            Assert.True(called.WaitOne(10000));
            Assert.Equal("state", ar.AsyncState);
            // Ending a job removes it, so a second EndJob fails with JobNotFoundException.
            Assert.Throws<JobNotFoundException>(() => jm.EndJob(withResult.JobId));
        }

        [Fact]
        public void CancelledOrFailedJobEndsWithItsException()
        {
            JobManager jm = new JobManager();
            EchoJob job = (EchoJob)jm.CreateJob(typeof(EchoJob));
            // Closing the gate holds the job in Execute while it is cancelled; opening the gate
            // then lets the job see the cancellation.
            job.Gate.Reset();
            jm.BeginJob(job.JobId, null, null);
            jm.CancelJob(job.JobId);
            job.Gate.Set();
            Assert.Throws<AsyncOperationCancelledException>(() => jm.EndJob(job.JobId));
            EchoJob failing = (EchoJob)jm.CreateJob(typeof(EchoJob));
            failing.Failure = new TimeoutException();
            // The wait handle is set even though Execute threw.
            Assert.True(jm.BeginJob(failing.JobId, null, null).AsyncWaitHandle.WaitOne(10000));
            Assert.Same(failing.Failure, Assert.Throws<TimeoutException>(() => jm.EndJob(failing.JobId)));
        }

        [Fact]
        public void JobManagerRunsAJobSynchronouslyReportsProgressAndRemovesIt()
        {
            JobManager jm = new JobManager();
            EchoJob job = (EchoJob)jm.CreateJob(typeof(EchoJob), jm);
            job.Input = 7;
            // Progress passes through the manager to the job, and PerformSyncJobWithResult returns
            // Input without a BeginJob.
            jm.NotifyProgress(job.JobId, 50);
            Assert.Equal(7, jm.PerformSyncJobWithResult(job.JobId));
            Assert.Equal(50, job.Progress);
            jm.RemoveJob(job.JobId);
            // After RemoveJob the id is also unknown to PerformSyncJob.
            Assert.Throws<JobNotFoundException>(() => jm.PerformSyncJob(job.JobId));
        }

        [Fact]
        public void AsyncOperationCompletesWakesTheWaiterAndCallsBack()
        {
            IAsyncResult seen = null;
            ManualResetEvent called = new ManualResetEvent(false);
            AsyncOperation<int> ao = new AsyncOperation<int>(ar => { seen = ar; called.Set(); }, null);
            // Completing from a pool thread wakes the waiter and passes the same object to the
            // callback.
            ThreadPool.QueueUserWorkItem(s => ao.Complete(42));
            Assert.True(ao.AsyncWaitHandle.WaitOne(10000));
            Assert.Equal(42, ao.Result);
            Assert.True(called.WaitOne(10000));
            Assert.Same(ao, seen);
        }

        [Fact]
        public void AsyncOperationFailureIsRethrownFromResult()
        {
            AsyncOperation<int> ao = new AsyncOperation<int>(null, null);
            Exception error = new TimeoutException();
            ao.HandleException(error);
            Assert.True(ao.IsCompleted);
            // HandleException marks the operation completed, and Result rethrows the very same
            // exception object.
            Assert.Same(error, Assert.Throws<TimeoutException>(() => ao.Result));
        }

        [Fact]
        public void CancelReachesTheRunningCodeOnlyBeforeCompletion()
        {
            AsyncOperation running = new AsyncOperation(null, null), done = new AsyncOperation(null, null);
            done.Complete();
            running.Cancel();
            // Cancel after Complete leaves no pending cancellation; before completion it makes
            // ThrowIfCancellationRequested throw.
            done.Cancel();
            done.ThrowIfCancellationRequested();
            Assert.Throws<AsyncOperationCancelledException>(() => running.ThrowIfCancellationRequested());
            // This is uDTM's own token source, and its token throws uDTM's
            // AsyncOperationCancelledException.
            uDTM.Common.CancellationTokenSource source = new uDTM.Common.CancellationTokenSource();
            source.Cancel();
            Assert.True(source.Token.IsCancellationRequested);
            Assert.Throws<AsyncOperationCancelledException>(() => source.Token.ThrowIfCancellationRequested());
        }

        [Fact]
        public void TransactionManagerAnswersQueuedTransactionsAndCancelsOne()
        {
            EchoTransactionManager tm = new EchoTransactionManager();
            IAsyncResult cancelled = tm.BeginTransactions(new HartTransactionRequest { Id = "1" }, null, null);
            IAsyncResult answered = tm.BeginTransactions(new HartTransactionRequest { Id = "2", CommandNumber = 3 }, null, null);
            // Both requests are queued, and the first cancelled, before Start. The worker finds
            // the first cancelled in ExecuteRequest, and only the second gets an echo, with
            // CommandNumber 3.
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
            // The second wait must time out after one second, so a second callback call would fail
            // the test.
            Assert.False(calls.Wait(1000));
            tm.Stop();
        }
    }
}
