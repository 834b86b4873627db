using System.Net;
using System.Net.Sockets;

namespace fenrivo
{
    /// <summary>
    /// Network helpers.
    /// </summary>
    public class Net
    {
        public static Net Instance { get; } = new Net();

        /// <summary>
        /// A loopback port that was free when asked for.
        /// </summary>
        public int get_random_unused_port()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
