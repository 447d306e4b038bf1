namespace BranoZa.Components.Core.Status
{
    /// <summary>
    /// The state of the connection to the product's server, as a status that a sender hands to the
    /// status panel. NoServer returns a new instance, so the holder may change its own.
    /// </summary>
    public class ConnectionStatus : ContentStatus
    {
        public enum State
        {
            NoServer,
            Disconnected,
            Offline,
            Online,
            ConnectionError,
        }

        public ConnectionStatus(State connectionState)
        {
            this.ConnectionState = connectionState;
        }

        public static ConnectionStatus NoServer => new ConnectionStatus(State.NoServer);

        public State ConnectionState { get; set; }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
