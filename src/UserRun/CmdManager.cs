/*
 * Builds device commands and sends them over two transports. Discovery and quick IP setting go out
 * as UDP MsgData packets, while DSP parameters, meters, presets and resource subscriptions go to
 * one device address as JSON-serialized JsonMsg objects through WebSocketHelper. Each method
 * builds a fresh message, fills its type, sub type and contents, and sends it at once; no state is
 * kept between calls. Discovery and IP setting are each sent twice, once by broadcast and once by
 * multicast, and the subtype tells the two apart.
 */
using quadaNix.Common;
using quadaNix.GFigure.Models.DSP;
using quadaNix.Protocol;
using quadaNix.Protocol.UDPCollection;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;



namespace UserRun
{
    public class CmdManager
    {
        #region search
        /// <summary>
        /// The message is serialized twice because its subtype changes between sends: subtype 0
        /// goes by broadcast on msg.port, then subtype 1 by multicast group send. Reusing one
        /// MsgData works only because ToBytes is called again after each subtype change.
        /// </summary>
        public  static void SearchNetDevices()
        {
            MsgData msg = new MsgData();
            msg.messageType = MsgType.MSG_GET_DEVINFO;
            msg.subtype = 0;
            CommonUDP.BroadcastSend(msg.ToBytes(),msg.port);

            msg.subtype = 1;
            CommonUDP.MulticastGroupSend(msg.ToBytes());
        }

        /// <summary>
        /// The data bytes are carried as the payload. The port is set to 6001 before the broadcast,
        /// while the multicast call takes no port argument.
        /// </summary>
        public static void SetIP(byte[] data,string tag)
        {
            MsgData msg = new MsgData();
            msg.messageType = MsgType.MSG_QUICK_SET_IP_REQ;
            msg.data = data;
            msg.port = 6001;
            msg.subtype = 0;
            CommonUDP.BroadcastSend(msg.ToBytes(),msg.port);

            msg.subtype = 1;
            CommonUDP.MulticastGroupSend(msg.ToBytes());
        }

        /// <summary>
        /// Unicast form of discovery. Subtype 2 marks a query sent straight to one known address
        /// rather than by broadcast or multicast.
        /// </summary>
        public static void SearchNetDevice(IPAddress ip)
        {
            MsgData msg = new MsgData();
            msg.messageType = MsgType.MSG_GET_DEVINFO;
            msg.subtype = 2;
            byte[] buf = msg.ToBytes();
            CommonUDP.UdpSend(ip,ref buf,buf.Length,msg.port);
        }

        #endregion






        #region Msg
        /// <summary>设置内部dsp参数，数据序列化使用json</summary>
        /// <param name="ip">设备IP</param>
        /// <param name="listParams">模块参数</param>
        public static void SetParam(IPAddress ip,List<ModuleParam> listParams)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.DSPPARAM_SET;
            // The whole list becomes the contents, so one message carries every listed module's
            // parameters; the overload below sends the same message type with a single object.
            msg.contents = listParams;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        /// <summary>设置单个模块dsp参数，数据序列化使用json</summary>
        /// <param name="ip">设备IP</param>
        /// <param name="moduleParam">模块参数</param>
        public static void SetParam(IPAddress ip, ModuleParam moduleParam)
        {
            JsonMsg msg = new JsonMsg
            {
                msg_type = JsonMsgType.DSPPARAM_SET,
                contents = moduleParam
            };
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        /// <summary>
        /// 表计
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="mid">ModuleId(字母小写 + 数字)</param>
        public static void GetMeter(IPAddress ip, string mid)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.METER_GET;
            // Only m_id is set, so the other ModuleParam fields are serialized with their default
            // values.
            ModuleParam param = new ModuleParam();
            param.m_id = mid;
            msg.contents = param;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        /// <summary>
        /// 使用名为 presetName 的存储参数表，刷新当前的参数表
        /// 此操作会修改当前使用的参数表，名字变为 presetName
        /// </summary>
        /// <param name="ip">设备IP</param>
        /// <param name="presetName">存储的参数表名称</param>
        public static void RecallPreset(IPAddress ip, string presetName)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.PRESET_CALL;
            // Wraps the name in a PresetItem, unlike GetPreset(ip, presetName), which puts the
            // bare string into contents.
            PresetItem item = new PresetItem();
            item.name = presetName;
            msg.contents = item;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        public static void GetPreset(IPAddress ip)
        {
            JsonMsg msg = new JsonMsg();
            // No contents are set, so the serialized message holds only the type and sub type.
            msg.msg_type = JsonMsgType.PRESET_GET;
            msg.sub_msg_type = 0; //接收一个
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        /// <summary>
        /// Same request as the overload above, but the preset name goes into contents as a plain
        /// string.
        /// </summary>
        public static void GetPreset(IPAddress ip, string presetName)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.PRESET_GET;
            msg.sub_msg_type = 0; //接收一个
            msg.contents = presetName;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }
        public static void GetDefaultPreset(IPAddress ip)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.PRESET_GET;
            PresetItem item = new PresetItem();
            // Asks for the preset named Default. Unlike the other methods, the JsonMsg object
            // itself is passed to SendMessage rather than a JSON string.
            item.name = "Default";

            msg.contents = item;
            WebSocketHelper.SendMessage(ip, msg);
        }

        /// <summary>
        /// 订阅表计
        /// </summary>
        /// <param name="ip">设备ip</param>
        /// <param name="mid">需要订阅的id</param>
        /// <param name="flag">true订阅，false取消订阅</param>
        public static void  SubsMeter(IPAddress ip, string mid, bool flag)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.METER_SUBS;
            // True maps to 1 (subscribe) and false to 0 (unsubscribe); the module id is sent as a
            // plain string in contents.
            msg.sub_msg_type = flag ? 1 : 0;
            msg.contents = mid;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }

        public static void SubsDSPResource(IPAddress ip, string mid, bool flag)
        {
            JsonMsg msg = new JsonMsg();
            msg.msg_type = JsonMsgType.DSPRESOURCE_SUBS;
            // Uses the same encoding as SubsMeter: true gives sub type 1, false gives 0, and mid
            // is the string contents.
            msg.sub_msg_type = flag ? 1 : 0;
            msg.contents = mid;
            WebSocketHelper.SendMessage(ip, JsonConvert.SerializeObject(msg));
        }
        #endregion

    }
}
