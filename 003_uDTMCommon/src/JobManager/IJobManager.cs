using System;

namespace uDTM.Common.JobManager
{
    public interface IJobManager
    {
        /// <summary>
        /// Created a Job by equivalent requestType
        /// </summary>
        /// <param name="requestType">Type of request defined (e.g. Hart, Ethernet)</param>
        /// <returns>the created job.</returns>
        Job CreateJob(Type requestType);

        /// <summary>
        /// Removes a job created in jobManager
        /// If a job is enqueued for asynchronous execution then it should be called after EndJob.
        /// </summary>
        /// <param name="jobId">ref. CreateJob</param>
        void RemoveJob(Guid jobId);

        /// <summary>
        /// Begin Asynchronous execution of the job
        /// </summary>
        /// <param name="jobId">ref. CreateJob</param>
        /// <param name="callback">asynchronous callback</param>
        /// <param name="asyncState">asynchronous state</param>
          IAsyncResult BeginJob(Guid jobId, AsyncCallback callback, object asyncState);

        /// <summary>
        /// cancel an asynchronous job execution.
        /// This may immediatly return an exception that the job is canceled.
        /// </summary>
        void CancelJob(Guid jobId);

        void EndJob(Guid jobId);
        
        /// <summary>
        /// After job is executed (sync or async) the result can be retreived by calling this method.
        /// </summary>
        /// <param name="jobId">format of id is type dependent.</param>
        object EndJobWithResult(Guid jobId);

        /// <summary>
        /// Notify progress for asynchronous execution.
        /// Jobmanager may decide if this should be synchronous or asynchronous to execution.
        /// </summary>
        void NotifyProgress(Guid jobId, object progressInfo);
        void PerformSyncJob(Guid jobId);
        object PerformSyncJobWithResult(Guid jobId);

       
    }
}
