using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the class to for progress information based on time and data recived from communication server.
    /// </summary>
    public class ProgressInfo
    {
		/// <summary>
        /// The information about the process.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The percentage of the process that has been completed.
        /// </summary>
        public int PercentComplete { get; set; }

        /// <summary>
        /// Transaction Id.
        /// </summary>
		public Guid TransactionId { get; set; }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        public ProgressInfo()
        {

        }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        /// <param name="percentComplete"></param>
        public ProgressInfo(int percentComplete)
        {
            PercentComplete = percentComplete;
        }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        /// <param name="percentComplete"></param>
		public ProgressInfo(int percentComplete, Guid transactionId) : this(percentComplete)
        {
            TransactionId = transactionId;
        }
    }

    /// <summary>
    /// Defines the class for generic progress information based on time and data received from communication server.
    /// </summary>
    public class ProgressInfo<T> : ProgressInfo
    {
        /// <summary>
        /// The intermediate Result.
        /// </summary>
        public T IntermediateResult { get; set; }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        public ProgressInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        /// <param name="percentComplete"></param>
		public ProgressInfo(int percentComplete, Guid transactionId) : base(percentComplete, transactionId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        /// <param name="percentComplete"></param>
		public ProgressInfo(int percentComplete, T intermediateResult) : base(percentComplete)
        {
            IntermediateResult = intermediateResult;
        }

         /// <summary>
        /// Initializes a new instance of the ProgressInfo class.
        /// </summary>
        /// <param name="percentComplete"></param>
		public ProgressInfo(int percentComplete, Guid transactionId, T intermediateResult) : base(percentComplete, transactionId)
        {
            IntermediateResult = intermediateResult;
        }
    }
}
