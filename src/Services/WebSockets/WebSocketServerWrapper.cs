using System.Net;
using fenrivo.Services.WebSockets.Behaviors;
using WebSocketSharp.Server;

namespace fenrivo.Services.WebSockets
{
    /// <summary>
    /// A websocket server on 127.0.0.1, on the port of Conf.Web_ui_port, path "/", that sends
    /// commands to the connected page.
    /// </summary>
    public class WebSocketServerWrapper
    {
        private const string ServicePath = "/";

        private readonly WebSocketServer _server;

        public WebSocketServerWrapper(WebSocketBehaviorBase behavior)
        {
            _server = new WebSocketServer(IPAddress.Loopback, Conf.Instance.Web_ui_port);
            _server.AddWebSocketService(ServicePath, () => behavior);
        }

        public void Start()
        {
            _server.Start();
        }

        public void Stop()
        {
            _server.Stop();
        }

        public void SendCommand(string name)
        {
            _server.WebSocketServices[ServicePath].Sessions.Broadcast(name);
        }

        /// <summary>
        /// Sends the name, a space and the payload.
        /// </summary>
        public void SendCommand(string name, string payload)
        {
            SendCommand(name + " " + payload);
        }
    }
}
