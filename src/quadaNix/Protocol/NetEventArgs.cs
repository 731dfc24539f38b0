using System;
using System.Net;

namespace quadaNix.Protocol
{
    public class NetEventArgs : EventArgs
    {
        /// <summary>The device the event is about.</summary>
        public IPAddress IP { get; set; }

        /// <summary>What the device sent: the reply as a JObject, or what a handler made of it.</summary>
        public object obj { get; set; }
    }
}
