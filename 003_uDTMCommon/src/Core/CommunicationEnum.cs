namespace uDTM.Common.Core
{
    /// <summary>
    /// Defines the various enum values for communication.
    /// </summary>
    public enum CommunicationErrors
    {
        abort,
        busy,
        invalidCommunicationReference,
        noConnection,
        noParallelServices,
        noPendingRequest,
        unknownError,
        timeout,
        dtmSpecific,
        notSupportedFeature,
        sequenceTimeExpired,
        noError
    }

    /// <summary>
    /// Defines the events that the device communication use.
    /// </summary>
    public enum DtmEvents
    {
        UploadStarted,
        UploadFinished,
        DownloadStarted,
        DownloadFinished,
    }
}
