// Stand-in for the DSP device that UserRun works. It listens for WebSocket connections on
// WebSocketHelper.PORT and for UDP messages on 6001, keeps each module's values by module id,
// computes meter levels from them, keeps presets by name and answers in the reply shape
// {"Type", "SubType", "Content"} that MsgManager reads. It prints one line for each message.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using quadaNix.Protocol;

namespace DspDevice
{
    public class Device
    {
        /// <summary>The level of a silent channel, in dB.</summary>
        private const float SILENT = -98f;

        private const string DEFAULT_PRESET = "Default";

        private readonly HttpListener listener = new HttpListener();

        /// <summary>The current values: module id, then value id, then value.</summary>
        private Dictionary<string, Dictionary<string, JToken>> current = new Dictionary<string, Dictionary<string, JToken>>();

        private readonly Dictionary<string, Dictionary<string, Dictionary<string, JToken>>> presets =
            new Dictionary<string, Dictionary<string, Dictionary<string, JToken>>> { { DEFAULT_PRESET, new Dictionary<string, Dictionary<string, JToken>>() } };

        public Device(IPAddress address)
        {
            listener.Prefixes.Add("http://" + address + ":" + WebSocketHelper.PORT + "/");
        }

        public static void Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            new Device(address).Start();
            Task.Run(() => ReceiveUdp(address, 6001));
            Console.WriteLine("DSP device stand-in on ws://" + address + ":" + WebSocketHelper.PORT + "/ and udp " + address + ":6001; Ctrl+C ends it");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Accept);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Accept()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                if (!context.Request.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }
                WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                _ = Task.Run(() => Serve(socket, context.Request.RemoteEndPoint.ToString()));
            }
        }

        /// <summary>Answers one panel's messages, and sends the meters it subscribed to every 300 ms.</summary>
        private async Task Serve(WebSocket socket, string peer)
        {
            HashSet<string> meters = new HashSet<string>();
            SemaphoreSlim sending = new SemaphoreSlim(1);
            async Task Send(JsonMsgType type, JsonSubMsgType subType, JToken content)
            {
                JObject reply = new JObject { ["Type"] = (int)type, ["SubType"] = (int)subType };
                if (content != null)
                {
                    reply["Content"] = content;
                }
                await sending.WaitAsync();
                try
                {
                    await socket.SendAsync(Encoding.UTF8.GetBytes(reply.ToString()), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                finally
                {
                    sending.Release();
                }
            }
            _ = Task.Run(async () =>
            {
                while (socket.State == WebSocketState.Open)
                {
                    await Task.Delay(300);
                    JArray subscribed;
                    lock (meters)
                    {
                        subscribed = meters.Count == 0 ? null : MeterLevels(meters.ToList());
                    }
                    if (subscribed != null)
                    {
                        try
                        {
                            await Send(JsonMsgType.METER_GET, JsonSubMsgType.OK, new JObject { ["level"] = subscribed });
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                }
            });

            byte[] buffer = new byte[65536];
            StringBuilder text = new StringBuilder();
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result;
                try
                {
                    result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                }
                catch (Exception)
                {
                    break;
                }
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    break;
                }
                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (!result.EndOfMessage)
                {
                    continue;
                }
                JObject msg = JObject.Parse(text.ToString());
                text.Clear();
                JsonMsgType type = (JsonMsgType)(int)msg["msg_type"];
                int subType = (int?)msg["sub_msg_type"] ?? 0;
                JToken contents = msg["contents"];
                Console.WriteLine(peer + " " + type + " " + subType + " " + (contents == null ? "" : contents.ToString(Newtonsoft.Json.Formatting.None)));
                try
                {
                    switch (type)
                    {
                        case JsonMsgType.DSPPARAM_SET:
                            foreach (JToken param in contents is JArray ? contents : new JArray(contents))
                            {
                                Store(param);
                                await Send(JsonMsgType.DSPPARAM_SET, JsonSubMsgType.OK, param);
                            }
                            break;
                        case JsonMsgType.METER_GET:
                            await Send(JsonMsgType.METER_GET, JsonSubMsgType.OK, new JObject { ["level"] = MeterLevels(new List<string> { (string)contents["m_id"] }) });
                            break;
                        case JsonMsgType.METER_SUBS:
                            lock (meters)
                            {
                                if (subType == 1)
                                {
                                    meters.Add((string)contents);
                                }
                                else
                                {
                                    meters.Remove((string)contents);
                                }
                            }
                            break;
                        case JsonMsgType.PRESET_SAVE:
                            lock (presets)
                            {
                                presets[(string)contents["name"]] = Copy(current);
                            }
                            break;
                        case JsonMsgType.PRESET_CALL:
                        case JsonMsgType.PRESET_GET:
                            await SendPreset(type, contents, Send);
                            break;
                    }
                }
                catch (WebSocketException)
                {
                    break;
                }
            }
            lock (meters)
            {
                meters.Clear();
            }
        }

        /// <summary>
        /// PRESET_CALL makes the named preset current: a value the device holds and the preset does
        /// not goes back to its start value (off, 0 dB). PRESET_GET names its preset as a bare string
        /// or as {"name"}; with none, or a JSON null, it asks for the current values. An unknown name
        /// fails, and the failure carries what was asked.
        /// </summary>
        private async Task SendPreset(JsonMsgType type, JToken contents, Func<JsonMsgType, JsonSubMsgType, JToken, Task> send)
        {
            string name = contents == null || contents.Type == JTokenType.Null ? null : contents.Type == JTokenType.String ? (string)contents : (string)contents["name"];
            Dictionary<string, Dictionary<string, JToken>> values;
            lock (presets)
            {
                if (name == null)
                {
                    values = current;
                }
                else if (!presets.TryGetValue(name, out values))
                {
                    values = null;
                }
                else if (type == JsonMsgType.PRESET_CALL)
                {
                    values = Copy(values);
                    foreach (KeyValuePair<string, Dictionary<string, JToken>> module in current)
                    {
                        if (!values.ContainsKey(module.Key))
                        {
                            values[module.Key] = new Dictionary<string, JToken>();
                        }
                        foreach (KeyValuePair<string, JToken> value in module.Value.Where(v => !values[module.Key].ContainsKey(v.Key)))
                        {
                            values[module.Key][value.Key] = value.Value.Type == JTokenType.Boolean ? new JValue(false) : new JValue(0f);
                        }
                    }
                    current = values;
                }
                if (values != null)
                {
                    JArray param = new JArray(values.Select(m => new JObject
                    {
                        ["m_id"] = m.Key,
                        ["datas"] = new JArray(m.Value.Select(v => new JObject { ["p_id"] = v.Key, ["p_value"] = v.Value }))
                    }));
                    contents = new JObject { ["Params"] = param, ["IsDefault"] = name == DEFAULT_PRESET ? 1 : 0 };
                }
            }
            await send(type, values == null ? JsonSubMsgType.FAIL : JsonSubMsgType.OK, contents);
        }

        private void Store(JToken param)
        {
            lock (presets)
            {
                string module = (string)param["m_id"];
                if (!current.ContainsKey(module))
                {
                    current[module] = new Dictionary<string, JToken>();
                }
                foreach (JToken data in param["datas"] ?? new JArray())
                {
                    current[module][(string)data["p_id"]] = data["p_value"];
                }
            }
        }

        private static Dictionary<string, Dictionary<string, JToken>> Copy(Dictionary<string, Dictionary<string, JToken>> values)
        {
            return values.ToDictionary(m => m.Key, m => new Dictionary<string, JToken>(m.Value));
        }

        /// <summary>
        /// One level for each output of a mixer module: the loudest gain among the inputs routed to it
        /// and not muted, silent when the output is muted or nothing reaches it. For any other module,
        /// one level for each channel: its gain, silent when muted.
        /// </summary>
        private JArray MeterLevels(List<string> modules)
        {
            JArray level = new JArray();
            lock (presets)
            {
                foreach (string module in modules)
                {
                    if (!current.TryGetValue(module, out Dictionary<string, JToken> values))
                    {
                        values = new Dictionary<string, JToken>();
                    }
                    bool On(string key) => values.TryGetValue(key, out JToken v) && (bool)v;
                    float Gain(string key) => values.TryGetValue(key, out JToken v) ? (float)v : 0f;
                    List<string[]> keys = values.Keys.Select(k => k.Split('.')).ToList();
                    List<float> levels = new List<float>();
                    if (keys.Any(k => k[0] != "Gain" && k[0] != "Mute"))
                    {
                        int inputs = keys.Where(k => k[0] != "OutputMute").Select(k => int.Parse(k[1]) + 1).DefaultIfEmpty(0).Max();
                        int outputs = keys.Where(k => k[0] != "InputMute").Select(k => int.Parse(k[k.Length - 1]) + 1).DefaultIfEmpty(0).Max();
                        for (int o = 0; o < outputs; o++)
                        {
                            float loudest = SILENT;
                            for (int i = 0; i < inputs && !On("OutputMute." + o); i++)
                            {
                                if (On("MixMatrix." + i + "." + o) && !On("InputMute." + i))
                                {
                                    loudest = Math.Max(loudest, Gain("InputGain." + i + "." + o));
                                }
                            }
                            levels.Add(loudest);
                        }
                    }
                    else
                    {
                        int channels = keys.Select(k => int.Parse(k[1]) + 1).DefaultIfEmpty(0).Max();
                        for (int c = 0; c < channels; c++)
                        {
                            levels.Add(On("Mute." + c) ? SILENT : Gain("Gain." + c));
                        }
                    }
                    level.Add(new JObject
                    {
                        ["m_id"] = module,
                        ["datas"] = new JArray(new JObject { ["p_id"] = "level", ["p_value"] = new JArray(levels) })
                    });
                }
            }
            return level;
        }

        /// <summary>Prints each UDP message (search, quick IP set) in the layout MsgData writes.</summary>
        private static void ReceiveUdp(IPAddress address, int port)
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(address, port)))
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] bytes = udp.Receive(ref from);
                    if (bytes.Length < 4)
                    {
                        continue;
                    }
                    int length = Math.Min((bytes[2] << 8) | bytes[3], bytes.Length - 4);
                    Console.WriteLine(from + " udp " + (MsgType)bytes[0] + " subtype " + bytes[1] + " data " + Convert.ToHexString(bytes, 4, length));
                }
            }
        }
    }
}
