/*
 * Creates, tracks and drives Job instances. Each CreateJob overload builds a job by reflection and
 * registers it under its id in a dictionary. BeginJob, CancelJob, EndJob and the progress and sync
 * calls look the job up by id and forward to it. EndJob and EndJobWithResult then dispose and
 * remove the job, so its id is unknown afterwards. The dictionary and a separate pool of
 * recyclable jobs are each locked on themselves around every access. A job is created, begun,
 * optionally cancelled, then ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace uDTM.Common.JobManager
{
    public class JobManager : IJobManager
    {
        #region Member Variables

        /// <summary>
        /// Table of all live jobs.
        /// </summary>
        private Dictionary<Guid, Job> _JobDictionary;

        /// <summary>
        /// Jobs pool for recycling.
        /// </summary>
        private List<Job> _JobPool;

        #endregion Member Variables

        #region Constructors

        public JobManager()
        {
            _JobDictionary = new Dictionary<Guid, Job>();
            _JobPool = new List<Job>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual Job CreateJob(Type jobType)
        {
            Job job = null;
            // The job type needs a public constructor taking this manager. Otherwise Activator
            // throws MissingMethodException and nothing is registered.
            object instance = Activator.CreateInstance(jobType, this);
            // An object that isn't a Job causes an InvalidCastException and is not registered.
            if (!(instance is Job))
            {
                throw new InvalidCastException(
                   string.Format("Type {0} is not derived from Job Type", jobType.ToString())
                );
            }
            job = instance as Job;
            // The job is registered under the id it chose for itself in its constructor.
            SaveJob(job.JobId, job);
            return job;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual Job CreateJob(Type jobType, params object[] args)
        {
            Job job = null;
            // The args go to the constructor as given and the manager is not added, so a job that
            // needs the manager must receive it among args.
            object instance = Activator.CreateInstance(jobType, args);
            if (!(instance is Job))
            {
                throw new InvalidCastException(
                   string.Format("Type {0} is not derived from Job Type", jobType.ToString())
                );
            }
            job = instance as Job;
            SaveJob(job.JobId, job);
            return job;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual Job CreateJob(Guid jobId, Type jobType)
        {
            Job job = null;
            // Needs a constructor taking a Guid and then this manager, in that order.
            object instance = Activator.CreateInstance(jobType, jobId, this);
            if (!(instance is Job))
            {
                throw new InvalidCastException(
                   string.Format("Type {0} is not derived from Job Type", jobType.ToString())
                );
            }
            job = instance as Job;
            // SaveJob ignores an id already present. With a duplicate jobId, the returned job is
            // not the one the dictionary holds, and later id lookups reach the earlier job.
            SaveJob(job.JobId, job);
            return job;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual Job CreateJob(Guid jobId, Type jobType, params object[] args)
        {
            Job job = null;
            // Passes two constructor arguments, jobId and the args array as a single object. The
            // constructor's second parameter must take that array: args {a, b} arrives as one
            // object[] {a, b}, not as separate parameters.
            object instance = Activator.CreateInstance(jobType, jobId, args);
            if (!(instance is Job))
            {
                throw new InvalidCastException(
                   string.Format("Type {0} is not derived from Job Type", jobType.ToString())
                );
            }
            job = instance as Job;
            SaveJob(job.JobId, job);
            return job;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void RemoveJob(Guid jobId)
        {
            lock (_JobDictionary)
            {
                // An unknown id is ignored. A known job is disposed before it is removed.
                if (_JobDictionary.ContainsKey(jobId))
                {
                    _JobDictionary[jobId].Dispose();
                    _JobDictionary.Remove(jobId);
                }
            }
        }



        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual IAsyncResult BeginJob(Guid jobId, AsyncCallback callback, object asyncState)
        {
            // An unknown id throws JobNotFoundException from GetJob. The returned result is the
            // one the job's Begin created.
            return GetJob(jobId).Begin(callback, asyncState);
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void CancelJob(Guid jobId)
        {
            // GetJob throws for an unknown id, and that exception is not wrapped by the catch
            // below.
            Job job = GetJob(jobId);
            if (job != null)
            {
                try
                {
                    job.Cancel();
                }
                catch (Exception ex)
                {
                    // Only the original exception's message is kept; it is not attached as the
                    // inner exception.
                    throw new AsyncOperationCancelFailedException(
                        string.Format("Cancel failed: {0}", ex.Message)
                    );
                }
            }
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void EndJob(Guid jobId)
        {
            // Blocks in End until the job completes. An unknown id throws JobNotFoundException
            // here, before anything is removed.
            Job job = GetJob(jobId);
            if (job != null)
            {
                try
                {
                    job.End();
                }
                finally
                {
                    // Runs even when End rethrows the job's exception. The job is disposed and
                    // removed either way, and the exception still reaches the caller.
                    RemoveJob(jobId);
                }
            }
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual object EndJobWithResult(Guid jobId)
        {
            Job job = GetJob(jobId);
            if (job != null)
            {
                try
                {
                    // The finally block runs after the result is read, so the value is returned
                    // and the job is disposed and removed. A job failure propagates after removal
                    // in the same way.
                    return job.EndWithResult();
                }
                finally
                {
                    RemoveJob(jobId);
                }
            }
            return null;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void NotifyProgress(Guid jobId, object progressInfo)
        {
            // Forwards to the job's NotifyProgress on the caller's thread, and throws
            // JobNotFoundException for an unknown id.
            GetJob(jobId).NotifyProgress(progressInfo);
        }

        public void PerformSyncJob(Guid jobId)
        {
            // Runs the job's synchronous request on the calling thread. The job stays registered
            // afterwards.
            GetJob(jobId).PerformSyncRequest();
        }

        public object PerformSyncJobWithResult(Guid jobId)
        {
            return GetJob(jobId).PerformSyncRequestWithResult();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds the job to the table of live jobs.
        /// </summary>
        protected void SaveJob(Guid jobId, Job job)
        {
            lock (_JobDictionary)
            {
                // The first registration wins, and a later call with the same id is silently
                // ignored.
                if (!_JobDictionary.ContainsKey(jobId))
                {
                    _JobDictionary.Add(jobId, job);
                }
            }
        }
        /// <summary>
        /// Returns the live job with the given id.
        /// </summary>
        protected Job GetJob(Guid jobId)
        {
            lock (_JobDictionary)
            {
                if (_JobDictionary.ContainsKey(jobId))
                {
                    return _JobDictionary[jobId];
                }
            }
            // Thrown outside the lock, once the lookup has failed.
            throw new JobNotFoundException(
                string.Format("Job not found : {0}", jobId.ToString())
            );
        }

        /// <summary>
        /// Puts the job into the pool for reuse.
        /// </summary>
        protected void RecycleJob(Job job)
        {
            // A null job is ignored. The job gets a new id but is not added to the live table, and
            // any entry under its old id is left in place.
            if (job != null)
            {
                lock (_JobPool)
                {
                    job.RefreshJobId();
                    _JobPool.Add(job);
                }
            }
        }
        /// <summary>
        /// Takes a pooled job of the given type, if there is one.
        /// </summary>
        protected bool GetJobFromPool(Type type, ref Job job)
        {
            lock (_JobPool)
            {
                // Matches the exact runtime type, so a derived job type doesn't satisfy a request
                // for its base type. The first match in insertion order is taken.
                Job pooledJob = _JobPool.Where(candidate => candidate != null && candidate.GetType() == type).FirstOrDefault();
                if (pooledJob != null)
                {
                    // job is assigned only on success. On false it keeps the value the caller
                    // passed in.
                    job = pooledJob;
                    _JobPool.Remove(pooledJob);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Disposes and removes all live jobs.
        /// </summary>
        protected void RemoveAllJobs()
        {
            lock (_JobDictionary)
            {
                // ToList copies the entries so List.ForEach can dispose each non-null job. The
                // table is then cleared, and the pool is left untouched.
                _JobDictionary.ToList()
                    .ForEach(
                        entry =>
                        {
                            if (entry.Value != null)
                            {
                                entry.Value.Dispose();
                            }
                        }
                    );
                _JobDictionary.Clear();
            }
        }
        #endregion
    }
}
