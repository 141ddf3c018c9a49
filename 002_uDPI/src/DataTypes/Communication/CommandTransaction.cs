using uDTM.Common.DataContracts;

namespace uDPI.DataTypes.Communication
{
    /// <summary>
    /// A device command with the parameters it carries. A parameter with a value is written, one
    /// without a value is read.
    /// </summary>
    public class CommandTransactionRequest : TransactionRequest
    {
        public string Command { get; set; }

        public DpiList<Parameter> Parameters { get; set; }
    }

    /// <summary>
    /// The device's answer to a command: the parameters it read or wrote, with their values. A
    /// parameter the device could not serve is left out.
    /// </summary>
    public class CommandTransactionResponse : TransactionResponse
    {
        public string Command { get; set; }

        public DpiList<Parameter> Parameters { get; set; }
    }
}
