using System.Runtime.Serialization;
using uDPI.Configuration;
using uDPI.Util;
namespace uDPI.Common
{
    public enum AccessType
    {
        Read = 0,
        Write,
        ReadWrite
    }

    public enum IOStatus
    {
        Error = 0,
        Warning,
        Good,
        Edit,
        Onload,
        OnDynamicRead
    }

    [DataContract]
    public enum OperationMode
    {
        [EnumMember]
        Offline = 0,
        [EnumMember]
        Online,

    }

    public enum MessageType : int
    {
        messageExclamation = 0x00000000,
        messageInformation = 0x00000001,
        messageQuestion = 0x00000002,
        messageStop = 0x00000003
    }

    public enum MessageButtons : int
    {
        buttonsAbortRetryIgnore = 0x00000000,
        buttonsOk = 0x00000001,
        buttonsOkCancel = 0x00000002,
        buttonsRetryCancel = 0x00000003,
        buttonsYesNo = 0x00000004,
        buttonsYesNoCancel = 0x00000005
    }


    public enum MessageBoxResult : int
    {
        //
        // Summary:
        //     No button was pressed. This value is returned if you have a message box open and
        //     someone calls this message box.
        nobutton = 0x00000000,
        //
        // Summary:
        //     The Abort button was pressed.
        buttonAbort = 0x00000001,
        //
        // Summary:
        //     The Retry button was pressed.
        buttonRetry = 0x00000002,
        //
        // Summary:
        //     The Ignore button was pressed.
        buttonIgnore = 0x00000003,
        //
        // Summary:
        //     The OK button was pressed.
        buttonOk = 0x00000004,
        //
        // Summary:
        //     The Cancel button was pressed.
        buttonCancel = 0x00000005,
        //
        // Summary:
        //     The Yes button was pressed.
        buttonYes = 0x00000006,
        //
        // Summary:
        //     The No button was pressed.
        buttonNo = 0x00000007
    }
}
