namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 transaction request.
    /// </summary>
    public class ISA100TransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Gets or sets the ObjectID.
        /// </summary>
        public uint ObjectID { get; set; }

        /// <summary>
        /// Gets or sets the AttributeID
        /// </summary>
        public uint AttributeID { get; set; }

        /// <summary>
        /// Gets or sets the command specific data that need to be sent with the isa ipv telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the ISA100Request class.
        /// </summary>
        public ISA100TransactionRequest()
        { }
    }
}
