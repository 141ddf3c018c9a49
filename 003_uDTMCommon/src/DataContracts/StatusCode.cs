using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the status code of a device. 
    /// </summary>
    /// <remarks>
    /// They are defined in OPCUA Part 4: Services 
    /// according to the OPC Foundation specifications.
    /// </remarks>
    [Serializable]
    public enum StatusCode : uint
    {
        ///<summary>
        ///No quality are compromised.
        ///</summary>
        Good = 0x00000000,

        ///<summary>
        ///The value is uncertain.
        ///</summary>
        Uncertain = 0x40000000,

        ///<summary>
        ///The value is bad.
        ///</summary>
        Bad = 0x80000000,

        ///<summary>
        ///Quality is compromised, because the program code was changed by a user. This doesn't mean that the values are wrong, just that the path has been changed from the normal. 
        ///</summary>
        GoodLocalOverride = 0x00960000,

        ///<summary>
        ///This particular item has been edited. 
        ///</summary>
        GoodEdited = 0x00DC0000,

        ///<summary>
        ///The OPC Server has been unable to perform a downloaded action request. 
        ///</summary>
        GoodPostActionFailed = 0x00DD0000,

        ///<summary>
        ///A value returned from an OPC DA Server has changed. 
        ///</summary>
        Good_DependentValueChanged = 0x00E00000,

        ///<summary>
        ///One of the parameters was invalid. 
        ///</summary>
        Bad_AlreadyLocked = 0x80290000,

        ///<summary>
        ///One of the parameters was not correct. 
        ///</summary>
        Bad_AttributeInvalid = 0x80350000,

        ///<summary>
        ///This package has to shut down because the package has found incorrect configurations. 
        ///</summary>
        Bad_ConfigurationError = 0x80890000,

        ///<summary>
        ///DTM referred device has not been opened. 
        ///</summary>
        Bad_DeviceFailure = 0x808B0000,

        ///<summary>
        ///One of the parameters was illegal. 
        ///</summary>
        Bad_IndexRangeInvalid = 0x80360000,

        ///<summary>
        ///DTM referred device has not been responded or not been opened. 
        ///</summary>
        Bad_InvalidState = 0x80AF0000,

        ///<summary>
        ///One of the parameters was illegal or the requested data does not exist. 
        ///</summary>
        Bad_MaxAgeInvalid = 0x80700000,

        ///<summary>
        ///DTM referred a non-exist handle. 
        ///</summary>
        Bad_NodeInvalid = 0x80330000,

        ///<summary>
        ///There is no any associated connection to a device during the communication. 
        ///</summary>
        Bad_NotConnected = 0x808A0000,

        ///<summary>
        ///No any other service exists for the communication. 
        ///</summary>
        Bad_NothingToDo = 0x800F0000,

        ///<summary>
        ///The read operation was not performed. 
        ///</summary>
        Bad_NotReadable = 0x803A0000,

        ///<summary>
        ///The service operation was not performed. 
        ///</summary>
        Bad_NotSupported = 0x803D0000,

        ///<summary>
        ///The write operation was not performed. 
        ///</summary>
        Bad_NotWritable = 0x803B0000,

        ///<summary>
        ///Requested process image of device is out of range. 
        /// Senders will use this error code to indicate that the size of the device process image does not match the Device DD attribute
        ///</summary>
        Bad_OutOfRange = 0x803C0000,

        ///<summary>
        ///No any device attached with a defined address. 
        ///</summary>
        Bad_OutOfService = 0x808D0000,

		///<summary>
        ///Can not access to hardware device due to a failure of module or device. 
        ///</summary>
        Bad_SensorFailure = 0x808C0000,

		///<summary>
        ///A connection has been supposed to exist, but one does not exist.
        ///</summary>
        Bad_SubscriptionIdInvalid = 0x80280000,

        ///<summary>
        ///A device connection has been supposed to exist, but does not exist. 
        ///</summary>
        Bad_Timeout = 0x800A0000,

        ///<summary>
        ///There is more than one device connection. 
        ///</summary>
        Bad_TooManyOperations = 0x80100000,

		///<summary>
        ///There is more than two connections to a connection point.
        ///</summary>
        Bad_TooManySubscriptions = 0x80770000,       

        ///<summary>
        ///One of the parameters was illegal. 
        ///</summary>
        Bad_TypeMismatch = 0x80740000,

        ///<summary>
        ///One of the parameters was illegal. 
        ///</summary>
        Bad_UIPHandleInvalid = 0x806C0000,

		///<summary>
        ///Not expected error. 
        /// Operational usage : To be used internally.
        ///</summary>
        Bad_UnexpectedError = 0x80010000,

		///<summary>
        ///Requested action failed.
        ///</summary>
        Bad_UserAccessDenied = 0x801F0000,  

		///<summary>
        ///Host bus has not got any response during the communication.
        ///</summary>
        Bad_WaitingForInitialData = 0x80320000,

		///<summary>
        ///A request was cancelled by an explict request
        ///</summary>
        Bad_RequestCancelled = 0x805A0000,

        ///<summary>
        ///No communicaitons with a field device during the last period. 
        /// Means that device's data can be useless.
        ///</summary>
        Uncertain_NoCommunicationLastValue = 0x408F0000,

		///<summary>
        ///Not good process image found. 
        ///</summary>
        Uncertain_LastUsableValue = 0x40900000,

		///<summary>
        ///Default image returned. 
        ///</summary>
        Uncertain_SubstituteValue = 0x40910000,

		///<summary>
        ///There is no suitable device process image returned from a device. 
        ///</summary>
        Uncertain_InitialValue = 0x40920000,

		///<summary>
        ///Device data is not accurated.
        ///</summary>
        Uncertain_SensorNotAccurate = 0x40930000,

		///<summary>
        ///Invalid parameter identified. 
        ///</summary>
        Uncertain_EngineeringUnitsExceeded = 0x40940000,

        ///<summary>
        ///Some problem occurred. 
        ///</summary>
        Uncertain_Subnormal = 0x40950000,

        ///<summary>
        ///The device has been changed.
        ///</summary>
        Uncertain_DominantValueChanged = 0x40DE0000,
        
        ///<summary>
        ///The Dtm has been changed.
        /// Dtm process image is out of date.
        ///</summary>
        Bad_DominantValueChanged = 0x80E10000,

        ///<summary>
        ///One of the operation result was uncertain. 
        ///</summary>
        Uncertain_DependentValueChanged = 0x40E20000,
       
        ///<summary>
        ///Connection has been aborted by dependant transaction. 
        ///</summary>
        Bad_DependentValueChanged = 0x80E30000
    }
}
