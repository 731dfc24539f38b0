namespace quadaNix.Protocol
{
    /// <summary>
    /// A request to a device, sent as JSON text. The device answers with
    /// {"Type": JsonMsgType, "SubType": JsonSubMsgType, "Content": ...}.
    /// </summary>
    public class JsonMsg
    {
        public JsonMsgType msg_type { get; set; }
        public int sub_msg_type { get; set; }
        public object contents { get; set; }
    }

    public enum JsonMsgType
    {
        DSPPARAM_SET,
        METER_GET,
        METER_SUBS,
        DSPRESOURCE_SUBS,
        PRESET_CALL,
        PRESET_GET,
        PRESET_SAVE,
        PRESET_SET,
        PROJECTFILE_SET,
        TOPOFILE_SET,
        WS_HeartBeat
    }

    public enum JsonSubMsgType
    {
        OK,
        FAIL
    }
}
