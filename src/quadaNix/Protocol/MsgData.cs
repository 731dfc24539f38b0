namespace quadaNix.Protocol
{
    /// <summary>
    /// A UDP message to devices (search, quick IP set). Its bytes, in order:
    /// messageType (1 byte), subtype (1 byte), length of data (2 bytes, big-endian), data.
    /// </summary>
    public class MsgData
    {
        public MsgType messageType;
        public byte subtype;
        public byte[] data = new byte[0];

        /// <summary>The UDP port the message goes to.</summary>
        public int port = 6001;

        public byte[] ToBytes()
        {
            byte[] bytes = new byte[4 + data.Length];
            bytes[0] = (byte)messageType;
            bytes[1] = subtype;
            bytes[2] = (byte)(data.Length >> 8);
            bytes[3] = (byte)data.Length;
            data.CopyTo(bytes, 4);
            return bytes;
        }
    }

    public enum MsgType : byte
    {
        MSG_GET_DEVINFO = 1,
        MSG_QUICK_SET_IP_REQ = 2
    }
}
