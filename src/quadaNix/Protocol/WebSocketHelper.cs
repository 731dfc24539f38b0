using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace quadaNix.Protocol
{
    /// <summary>The WebSocket connections to the devices, one for each address, to ws://ip:PORT/.</summary>
    public static class WebSocketHelper
    {
        /// <summary>The port every device listens on.</summary>
        public const int PORT = 9000;

        /// <summary>The connected devices.</summary>
        public static readonly ConcurrentDictionary<IPAddress, ClientWebSocket> WSclientsHeartBeat = new ConcurrentDictionary<IPAddress, ClientWebSocket>();

        public static event EventHandler<NetEventArgs> WebSocketOpened;
        public static event EventHandler<NetEventArgs> WebSocketConnected;
        /// <summary>A connect or a send failed.</summary>
        public static event EventHandler<NetEventArgs> WebSocketError;
        /// <summary>The device closed the connection.</summary>
        public static event EventHandler<NetEventArgs> WebSocketClosed;
        /// <summary>A reply came in; obj is the reply as a JObject.</summary>
        public static event EventHandler<NetEventArgs> WebSocketDataRecived;

        /// <summary>
        /// Connects to the device within timeoutMs. A new connection to an address replaces the one
        /// it had.
        /// </summary>
        public static async Task<bool> Connect(IPAddress ip, int timeoutMs)
        {
            ClientWebSocket client = new ClientWebSocket();
            try
            {
                using (CancellationTokenSource timeout = new CancellationTokenSource(timeoutMs))
                {
                    await client.ConnectAsync(new Uri("ws://" + ip + ":" + PORT + "/"), timeout.Token);
                }
            }
            catch (Exception)
            {
                client.Dispose();
                Raise(WebSocketError, ip, null);
                return false;
            }
            RemoveClient(ip);
            WSclientsHeartBeat[ip] = client;
            Raise(WebSocketOpened, ip, null);
            Raise(WebSocketConnected, ip, null);
            _ = Task.Run(() => Receive(ip, client));
            return true;
        }

        public static void SendMessage(IPAddress ip, JsonMsg msg)
        {
            SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        /// <summary>Sends the text to the device; with no connection, or when it fails, raises WebSocketError.</summary>
        public static void SendMessage(IPAddress ip, string message)
        {
            try
            {
                ClientWebSocket client = WSclientsHeartBeat[ip];
                byte[] bytes = Encoding.UTF8.GetBytes(message);
                // One send at a time on a socket: heartbeats and the panel's messages come from different threads.
                lock (client)
                {
                    client.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                }
            }
            catch (Exception)
            {
                Raise(WebSocketError, ip, null);
            }
        }

        /// <summary>Drops the connection to the device without reporting it closed.</summary>
        public static void RemoveClient(IPAddress ip)
        {
            if (ip != null && WSclientsHeartBeat.TryRemove(ip, out ClientWebSocket client))
            {
                client.Abort();
                client.Dispose();
            }
        }

        private static async Task Receive(IPAddress ip, ClientWebSocket client)
        {
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult result;
                try
                {
                    result = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                }
                catch (Exception)
                {
                    break;
                }
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage)
                {
                    continue;
                }
                string text = Encoding.UTF8.GetString(message.ToArray());
                message.SetLength(0);
                try
                {
                    Raise(WebSocketDataRecived, ip, JObject.Parse(text));
                }
                catch (Exception)
                {
                    // A reply that is not JSON, or that a handler cannot read, is dropped; the connection stays.
                }
            }
            // Only a connection still registered was closed by the device; one replaced or removed here was not.
            if (WSclientsHeartBeat.TryRemove(new KeyValuePair<IPAddress, ClientWebSocket>(ip, client)))
            {
                client.Dispose();
                Raise(WebSocketClosed, ip, null);
            }
        }

        private static void Raise(EventHandler<NetEventArgs> handler, IPAddress ip, object obj)
        {
            handler?.Invoke(null, new NetEventArgs { IP = ip, obj = obj });
        }
    }
}
