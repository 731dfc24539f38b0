/*
 * Sends one UDP datagram per call, in one of three ways: broadcast to a caller-given port,
 * multicast to a group and port held in settable static fields, or to one address. Each call opens
 * its own UdpClient and disposes it when Send returns, so no socket is kept between sends.
 */
using System.Net;
using System.Net.Sockets;

namespace quadaNix.Protocol.UDPCollection
{
    public static class CommonUDP
    {
        /// <summary>Where BroadcastSend sends; runs and tests set it to 127.0.0.1.</summary>
        public static IPAddress BroadcastAddress = IPAddress.Broadcast;

        /// <summary>The multicast group MulticastGroupSend sends to; runs and tests set it to 127.0.0.1.</summary>
        public static IPAddress MulticastAddress = IPAddress.Parse("239.255.60.1");

        public static int MulticastPort = 6001;

        public static void BroadcastSend(byte[] data, int port)
        {
            using (UdpClient client = new UdpClient())
            {
                // Sending to the broadcast address without this setting makes Send throw a
                // SocketException.
                client.EnableBroadcast = true;
                client.Send(data, data.Length, new IPEndPoint(BroadcastAddress, port));
            }
        }

        public static void MulticastGroupSend(byte[] data)
        {
            using (UdpClient client = new UdpClient())
            {
                client.Send(data, data.Length, new IPEndPoint(MulticastAddress, MulticastPort));
            }
        }

        public static void UdpSend(IPAddress ip, ref byte[] data, int len, int port)
        {
            using (UdpClient client = new UdpClient())
            {
                // Only the first len bytes of data go out; a len greater than data.Length throws.
                client.Send(data, len, new IPEndPoint(ip, port));
            }
        }
    }
}
