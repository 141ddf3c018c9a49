namespace uDPI.DataTypes
{
    /// <summary>
    /// An entry that the device hands to the frame's audit trail.
    /// </summary>
    public class AuditTrailNotification
    {
    }
}
