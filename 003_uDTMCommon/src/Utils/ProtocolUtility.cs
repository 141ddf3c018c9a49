/*
 * Maps each physical fieldbus variant to the protocol family it belongs to; for example, every
 * HART variant maps to Hart, and both Profibus variants map to Profibus.
 */
namespace uDTM.Common.Utils
{
    public class ProtocolUtility
    {
        public static Protocols GetProtocol(BusProtocols busProtocolId)
        {
            // Any value no case handles, including an undefined number, falls through the switch
            // and is returned as UnKnown without an error.
            Protocols protocolId = Protocols.UnKnown;

            switch (busProtocolId)
            {
                case BusProtocols.Hart_Basic:
                case BusProtocols.Hart_Wireless:
                case BusProtocols.Hart_IP:
                case BusProtocols.Hart_FSK:
                case BusProtocols.Hart_RS485:
                case BusProtocols.Hart_Infrared:
                    protocolId = Protocols.Hart;
                    break;

                case BusProtocols.FF_H1:
                case BusProtocols.FF_HSE:
                    protocolId = Protocols.FF;
                    break;

                case BusProtocols.Profibus_DPV1:
                case BusProtocols.Profibus_DPV0:
                    protocolId = Protocols.Profibus;
                    break;

                case BusProtocols.EtherNetIp:
                    protocolId = Protocols.EthernetIp;
                    break;

                case BusProtocols.ISA100_11a:
                    protocolId = Protocols.Isa100;
                    break;
            }
            return protocolId;
        }
    }
}
