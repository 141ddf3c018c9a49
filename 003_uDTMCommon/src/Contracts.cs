/*
 * Declares the callback delegates, the logging contract and the protocol enumerations that the
 * common layer shares. Each BusProtocols member holds its identifier only as the string in its
 * Description attribute. Code that needs that identifier must therefore read the attribute through
 * reflection, not the member name. Protocols is a separate, coarser list, and this code does not
 * link it to BusProtocols.
 */
using System;
using System.ComponentModel;

namespace uDTM.Common
{
    public delegate void AbortCallback(uDTM.Common.DataContracts.AbortMessage abortMessage);    
    public delegate void DeviceValidationCallback(uDTM.Common.DataContracts.DeviceIdentificationInfo deviceInfo);
    public delegate void ErrorCallback(string error);

    public interface ILogger
    {
        void Debug(string message);
        void Info(string message);
        void Warning(string messag);
        void Error(string message);
        void Fatal(string message);
        void Exception(string message, Exception ex);
        void EnterBlockMessage(string message);
        void LeaveBlockMessage(string message);
    }

    public delegate void LoadViewCallback(object view);
    
    public delegate void ProgressCallback(uDTM.Common.DataContracts.ProgressInfo progressInfo);
    /// <summary>
    /// Unlike the non-generic form, this delegate also passes the asyncState object along with a
    /// typed ProgressInfo.
    /// </summary>
    public delegate void ProgressCallback<T>(uDTM.Common.DataContracts.ProgressInfo<T> progressInfo, object asyncState);

    /// <summary>
    /// Definis the identifier for bussystem.
    /// </summary>
    public enum BusProtocols
    {
        /// <summary>
        /// Hart_Basic is the first member, so default(BusProtocols) and an unset field both equal
        /// Hart_Basic.
        /// </summary>
        [Description("036D1498-387B-11D4-86E1-00E0987270B9")]
        Hart_Basic,
        [Description("74D29D22-F752-40EF-A747-ACA72C791155")]
        Hart_Wireless,
        [Description("D122D172-F0C7-4B03-965B-512CD4C0871E")]
        Hart_IP,
        [Description("98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D")]
        Hart_FSK,
        [Description("58001A08-C178-4A59-A76B-9EF9111CB83D")]
        Hart_RS485,
        [Description("EF708CB7-A2A1-42AF-890C-15CEB680CC12")]
        Hart_Infrared,
        [Description("036D1499-387B-11D4-86E1-00E0987270B9")]
        Profibus_DPV1,
        [Description("036D1497-387B-11D4-86E1-00E0987270B9")]
        Profibus_DPV0,
        [Description("036D1691-387B-11D4-86E1-00E0987270B9")]
        FF_H1,
        [Description("036D1692-387B-11D4-86E1-00E0987270B9")]
        FF_HSE,
        [Description("6CD80F51-019D-4E60-AEAC-B10144943B4B")]
        EtherNetIp,
        [Description("D637FA31-FA59-4478-AE2D-5AAF111322E7")]
        ISA100_11a,
        /// <summary>
        /// GCI Interface of ISA-100
        /// </summary>
        [Description("680642E1-F93B-49F2-B1BC-CF0529729824")]
        GCI
    }

    public enum Protocols
    {
        /// <summary>
        /// Hart has value 0, so an unset Protocols field reads as Hart, not UnKnown.
        /// </summary>
        Hart,
        FF,
        Profibus,
        EthernetIp,
        Isa100,
        UnKnown
    }
}
