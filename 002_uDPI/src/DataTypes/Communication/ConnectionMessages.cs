namespace uDPI.DataTypes.Communication
{
    /// <summary>
    /// The request and response of enabling or disabling communication on a channel.
    /// </summary>
    public class ConnectRequest
    {
    }

    public class ConnectResponse
    {
    }

    public class DisconnectRequest
    {
    }

    public class DisconnectResponse
    {
    }
}
