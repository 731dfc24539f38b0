/*
 * Turns incoming network replies and router requests into application-wide static events and
 * outgoing commands. StartRecieve attaches handlers to WebSocketHelper data and MsgRouter
 * requests, and EndRecieve detaches the same handlers, so the two calls are meant to be paired.
 * Incoming JSON replies are sorted by message type and sub-type. Their Content is deserialized
 * into a model, written back into the same NetEventArgs, and raised through the matching Notify_
 * method. Router requests go the other way, to CmdManager or WebSocketHelper. Every Notify_ method
 * checks for subscribers first, so raising with none attached does nothing.
 */
using System;
using System.Net;
using System.Windows;
using quadaNix.GFigure.Models;
using quadaNix.GFigure;
using quadaNix.Protocol;
using Newtonsoft.Json.Linq;
using System.Net.Sockets;
using Newtonsoft.Json;
using quadaNix.GFigure.Models.DSP;

namespace UserRun
{
    /// <summary>
    /// Holds no instance state; all members are static, so every subscriber in the process shares
    /// the same event lists.
    /// </summary>
    public class MsgManager
    {
        static public event EventHandler<SelectionChangedEventArgs> DisplayProperties;
        static public event EventHandler<EventArgs> DocOpened;
        static public event EventHandler<EventArgs> ArchivePulled;
        static public event EventHandler<EventArgs> ArchivePullRequest;
        static public event EventHandler<EventArgs> ArchviePushed;
        static public event EventHandler<EventArgs> TopoDataPushed;
        static public event EventHandler<EventArgs> PresetDataPushed;

        static public event EventHandler<NetEventArgs> MeterGetted;
        static public event EventHandler<NetEventArgs> PresetDataPulled;
        static public event EventHandler<EventArgs> PresetParamClicked;
        static public event EventHandler<NetEventArgs> ParamItemsSetted;
        static public event EventHandler<NetEventArgs> GPIODataGetted;

        static public event EventHandler<NetEventArgs> PresetCallEvent;
        static public void Notify_DisplayProperties(SelectionChangedEventArgs e)
        {
            if (DisplayProperties != null)
            {
                DisplayProperties(null, e);
            }
        }

        /// <summary>
        /// The document data travels as the event sender with null args, so handlers must read it
        /// from sender, not from e.
        /// </summary>
        static public void Notify_DocOpened(object docData)
        {
            if (DocOpened != null)
            {
                DocOpened(docData, null);
            }
        }
          
        static public void Notify_MeterGetted(NetEventArgs e)
        {
            if (MeterGetted != null)
            {
                MeterGetted(null, e);
            }
        }

        /// <summary>
        /// The requesting device's address is passed as sender, with null args, the same pattern as
        /// Notify_DocOpened.
        /// </summary>
        static public void Notify_ArchivePullRequest(IPAddress ip)
        {
            if (ArchivePullRequest != null)
            {
                ArchivePullRequest(ip, null);
            }
        }

        static public void Notify_ArchviePushed()
        {
            if (ArchviePushed != null)
            {
                ArchviePushed(null, null);
            }
        }

        static public void Notify_TopoDataPushed()
        {
            if (TopoDataPushed != null)
            {
                TopoDataPushed(null, null);
            }
        }

        static public void Notify_PresetDataPushed()
        {
            if (PresetDataPushed != null)
            {
                PresetDataPushed(null, null);
            }
        }

        static public void Notify_PresetDataPulled(NetEventArgs e)
        {
            if (PresetDataPulled != null)
            {
                PresetDataPulled(null, e);
            }
        }

        static public void Notify_GPIODataGetted(NetEventArgs e)
        {
            if (GPIODataGetted != null)
            {
                GPIODataGetted(null, e);
            }
        }

        /// <summary>
        /// The clicked parameter's id is delivered as the sender, while the args stay null.
        /// </summary>
        static public void Notify_PresetParamClicked(string id)
        {
            if (PresetParamClicked != null)
            {
                PresetParamClicked(id, null);
            }
        }

        static public void Notify_ParamItemsSetted(NetEventArgs e)
        {
            if (ParamItemsSetted != null)
            {
                ParamItemsSetted(null, e);
            }
        }

        /// <summary>
        /// The only raiser that forwards a caller-supplied sender; HandleCommonResponed passes null
        /// here.
        /// </summary>
        static public void Notify_PresetCallEvent(object sender, NetEventArgs e)
        {
            if (PresetCallEvent != null)
            {
                PresetCallEvent(sender, e);
            }
        }

        /// <summary>
        /// C# events keep duplicates, so calling this twice without EndRecieve attaches each
        /// handler twice and every message is then handled twice.
        /// </summary>
        public static void StartRecieve()
        {
            WebSocketHelper.WebSocketDataRecived += HandleCommonResponed;

            MsgRouter.RemoveNetClient += MsgRouter_RemoveNetClient;
            MsgRouter.SetParamEvent += MsgRouter_SetParamEvent;
            MsgRouter.ReCallPresetEvent += MsgRouter_ReCallPresetEvent;
        }

        /// <summary>
        /// The preset to recall is carried in Obj and passed on as its ToString text; a request
        /// with null Obj is dropped.
        /// </summary>
        static void MsgRouter_ReCallPresetEvent(object sender, ParamEventArgs e)
        {
            if (e.Obj != null)
            {
                // For example, an Obj holding the number 5 is sent as the string "5" together with
                // the request's address.
                CmdManager.RecallPreset(e.IPAddr, e.Obj.ToString());
            }
        }

        static void MsgRouter_SetParamEvent(object sender, ParamEventArgs e)
        {
            CmdManager.SetParam(e.IPAddr, e.Param); 
        }

        /// <summary>
        /// The sender is expected to be the client's IPAddress; for any other non-null type, the
        /// "as" cast yields null, and that null is what reaches RemoveClient.
        /// </summary>
        static void MsgRouter_RemoveNetClient(object sender, EventArgs e)
        {
            if (sender != null)
            {
                WebSocketHelper.RemoveClient(sender as IPAddress);
            }
        }

        /// <summary>
        /// Removing a handler that was never attached is a no-op for C# events, so calling this
        /// before StartRecieve is harmless.
        /// </summary>
        public static void EndRecieve()
        {
            WebSocketHelper.WebSocketDataRecived -= HandleCommonResponed;

            MsgRouter.RemoveNetClient -= MsgRouter_RemoveNetClient;
            MsgRouter.SetParamEvent -= MsgRouter_SetParamEvent;
            MsgRouter.ReCallPresetEvent -= MsgRouter_ReCallPresetEvent;
        }

        /// <summary>
        /// Payloads that are not a JObject are ignored. A missing Type or SubType key makes
        /// ToString throw on null, and non-numeric text makes int.Parse throw.
        /// </summary>
        static void HandleCommonResponed(object sender, NetEventArgs e)
        {
            JObject j = e.obj as JObject;
            if (j != null)
            {

                // Both fields are read as text and parsed as integers before the enum cast. For
                // example, "Type":"4" becomes the JsonMsgType member with value 4, whether or not
                // such a member is defined.
                JsonMsgType type = (JsonMsgType)int.Parse(j["Type"].ToString());
                JsonSubMsgType subType = (JsonSubMsgType)int.Parse(j["SubType"].ToString());

                switch (type)
                {
                    // The three set acknowledgements only raise their event on OK; any other
                    // sub-type falls through without notice.
                    case JsonMsgType.PROJECTFILE_SET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                Notify_ArchviePushed();
                                break;
                        }
                        break;
                    case JsonMsgType.TOPOFILE_SET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                Notify_TopoDataPushed();
                                break;
                        }
                        break;
                    case JsonMsgType.PRESET_SET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                Notify_PresetDataPushed();
                                break;
                        }
                        break;
                    // From here on, the reply's Content is deserialized and replaces e.obj, so
                    // subscribers receive the model rather than the raw JObject that arrived.
                    case JsonMsgType.METER_GET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                if (j["Content"] != null)
                                {
                                    // ToString turns the Content token back into JSON text, which
                                    // is then parsed into the target type. A literal null Content
                                    // deserializes to null and is skipped by the check below.
                                    ModuleParamList mp = JsonConvert.DeserializeObject<ModuleParamList>(j["Content"].ToString());
                                    if (mp != null)
                                    {
                                        e.obj = mp;
                                        Notify_MeterGetted(e);
                                    }
                                }
                                break;
                        }
                        break;
                    case JsonMsgType.PRESET_GET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                if (j["Content"] != null)
                                {
                                    DSPPreset dspp = JsonConvert.DeserializeObject<DSPPreset>(j["Content"].ToString());
                                    if (dspp != null)
                                    {
                                        e.obj = dspp;
                                        Notify_PresetDataPulled(e);
                                    }
                                }
                                break;
                        }
                        break;
                    case JsonMsgType.DSPPARAM_SET:
                        switch (subType)
                        {
                            case JsonSubMsgType.OK:
                                if (j["Content"] != null)
                                {
                                    ModuleParam param = JsonConvert.DeserializeObject<ModuleParam>(j["Content"].ToString());
                                    if (param != null)
                                    {
                                        e.obj = param;
                                        Notify_ParamItemsSetted(e);
                                    }
                                }
                                break;
                        }
                        break;
                    // Unlike the other branches, a preset call is not filtered by sub-type, so any
                    // reply of this type that carries a Content is raised.
                    case JsonMsgType.PRESET_CALL:
                        if (j["Content"] != null)
                        {
                            DSPPreset dspp = JsonConvert.DeserializeObject<DSPPreset>(j["Content"].ToString());
                            if (dspp != null)
                            {
                                e.obj = dspp;
                                // The sender is null here, so PresetCallEvent handlers can only
                                // tell the source from the fields in e.
                                Notify_PresetCallEvent(null, e);
                            }
                        }
                        break;
                }
            }
        }

    }
}
