using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Request for Communication model for common device.
    /// </summary>
    public class SingleDeviceReadRequestHandler : IDisposable
    {
        /// <summary>
        /// It is used to define the status of communication.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// It is used identify the communication by the ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the SingleDeviceReadRequestHandler class.
        /// </summary>
        public SingleDeviceReadRequestHandler()
        {
        }

        /// <summary>
        /// called when its intended for releasing resources.
        /// </summary>
        public void Dispose()
        {
            Disposable(true);
        }

        /// <summary>
        /// Releases all resources used by the this instance.
        /// </summary>
        protected void Disposable(bool isDisposable)
        {
            if (isDisposable)
            {
            }
        }
    }
}
