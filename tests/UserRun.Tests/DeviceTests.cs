/*
 * Runs round trips between the panel side and a local DspDevice.Device over WebSocket, plus one
 * check of UDP device search. DeviceFixture is shared by every test in the class: it starts the
 * device, starts MsgManager receiving and connects WebSocketHelper, and Dispose undoes these in
 * reverse order. Each WebSocket test makes a change or a request through a MainMixer or CmdManager
 * inside Await, which hooks a static MsgManager event before acting and returns the first matching
 * reply, or fails after five seconds. Mixers come from ModelTests.NewMixer with a different module
 * id per test, so a test can pick its own module out of replies that also carry other modules. The
 * UDP test binds its own listener and does not use the WebSocket link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DspDevice;
using Newtonsoft.Json;
using quadaNix.GFigure.Models;
using quadaNix.GFigure.Models.DSP;
using quadaNix.Protocol;
using quadaNix.Protocol.UDPCollection;
using Xunit;

namespace UserRun.Tests
{
    /// <summary>The device stand-in on 127.0.0.1, joined to the panel as MainWindow and the view model join it.</summary>
    public sealed class DeviceFixture : IDisposable
    {
        private readonly Device device = new Device(IPAddress.Loopback);

        /// <summary>
        /// Connect is waited on synchronously through .Result. If it reports false, the fixture
        /// throws, and every test in the class fails with it.
        /// </summary>
        public DeviceFixture()
        {
            device.Start();
            MsgManager.StartRecieve();
            Assert.True(WebSocketHelper.Connect(IPAddress.Loopback, 5000).Result);
        }

        public void Dispose()
        {
            MsgManager.EndRecieve();
            WebSocketHelper.RemoveClient(IPAddress.Loopback);
            device.Stop();
        }
    }

    public class DeviceTests : IClassFixture<DeviceFixture>
    {
        private static readonly IPAddress Device = IPAddress.Loopback;

        /// <summary>Runs the action, then waits for the first event that matches.</summary>
        private static async Task<NetEventArgs> Await(Action<EventHandler<NetEventArgs>> add, Action<EventHandler<NetEventArgs>> remove,
            Func<NetEventArgs, bool> match, Action action)
        {
            // With RunContinuationsAsynchronously, the awaiting test resumes away from the thread
            // that raises the event. The handler therefore returns at once instead of running the
            // rest of the test inside the event raise.
            TaskCompletionSource<NetEventArgs> got = new TaskCompletionSource<NetEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<NetEventArgs> handler = (s, e) =>
            {
                if (match(e))
                {
                    // TrySetResult keeps the first match; later matching events are ignored
                    // instead of throwing.
                    got.TrySetResult(e);
                }
            };
            // The handler is attached before the action runs, so a reply raised during or right
            // after the action is not missed.
            add(handler);
            try
            {
                action();
                // WaitAsync throws a TimeoutException after five seconds if no event matched.
                return await got.Task.WaitAsync(TimeSpan.FromSeconds(5));
            }
            finally
            {
                // The events are static and the connection is shared. A handler left attached
                // would keep firing in later tests, so it is removed even when the wait times out.
                remove(handler);
            }
        }

        [Fact]
        public async Task ValueSetOnPanel_ReachesDevice_AndItsConfirmationComesBack()
        {
            MainMixer mixer = ModelTests.NewMixer(new DSPModuleParam(), "set");

            // Matching on m_id "set" skips confirmations for other tests' modules. The crosspoint
            // is set inside the action, so the send happens after the handler is attached.
            NetEventArgs reply = await Await(h => MsgManager.ParamItemsSetted += h, h => MsgManager.ParamItemsSetted -= h,
                e => ((ModuleParam)e.obj).m_id == "set", () => mixer.MixMatrix[0, 1].Value = true);

            Assert.Equal(Device, reply.IP);
            ParamData data = Assert.Single(((ModuleParam)reply.obj).datas);
            // p_id names the property followed by its indices, here input 0 and output 1.
            Assert.Equal("MixMatrix.0.1", data.p_id);
            Assert.True(Convert.ToBoolean(data.p_value));
        }

        [Fact]
        public async Task SubscribedMeter_CarriesLevelsTheDeviceComputed()
        {
            MainMixer mixer = ModelTests.NewMixer(new DSPModuleParam(), "meter");
            mixer.MixMatrix[0, 1].Value = true;
            mixer.InputGain[0, 1].Value = -6f;
            mixer.MixMatrix[1, 2].Value = true;
            mixer.InputMute[1].Value = true;

            NetEventArgs reply = await Await(h => MsgManager.MeterGetted += h, h => MsgManager.MeterGetted -= h,
                e => ((ModuleParamList)e.obj).level.Any(m => m.m_id == "meter"), () => CmdManager.SubsMeter(Device, "meter", true));
            // The subscription is turned off again with the same call and false, once the reply is
            // in.
            CmdManager.SubsMeter(Device, "meter", false);

            ModuleParam meter = ((ModuleParamList)reply.obj).level.Single(m => m.m_id == "meter");
            // Output 0 hears nothing, output 1 hears input 0 at -6 dB, output 2 only the muted input 1.
            Assert.Equal(new[] { -98f, -6f, -98f }, JsonConvert.DeserializeObject<float[]>(meter.datas[0].p_value.ToString()));
        }

        [Fact]
        public async Task SavedPreset_WhenRecalled_ComesBackWithItsValues()
        {
            MainMixer mixer = ModelTests.NewMixer(new DSPModuleParam(), "preset");
            mixer.InputMute[2].Value = true;
            // As a preset button set to SAVE sends it.
            WebSocketHelper.SendMessage(Device, new JsonMsg { msg_type = JsonMsgType.PRESET_SAVE, contents = new PresetItem { name = "Stage" } });
            mixer.InputMute[2].Value = false;
            // Set first after the save, so the recall turns it off again.
            mixer.OutputMute[1].Value = true;

            // Accepting any event works because this recall is the only preset request in flight.
            NetEventArgs reply = await Await(h => MsgManager.PresetCallEvent += h, h => MsgManager.PresetCallEvent -= h,
                e => true, () => CmdManager.RecallPreset(Device, "Stage"));

            // The recalled preset holds entries for every module, so this test's module is picked
            // out by its id.
            ModuleParam saved = ((DSPPreset)reply.obj).Params.Single(p => p.m_id == "preset");
            ParamData mute = Assert.Single(saved.datas, d => d.p_id == "InputMute.2");
            Assert.True(Convert.ToBoolean(mute.p_value));
            ParamData later = Assert.Single(saved.datas, d => d.p_id == "OutputMute.1");
            Assert.False(Convert.ToBoolean(later.p_value));
        }

        [Fact]
        public async Task PresetAskedWithNoName_BringsTheCurrentValues()
        {
            MainMixer mixer = ModelTests.NewMixer(new DSPModuleParam(), "current");
            mixer.OutputMute[3].Value = true;

            // GetPreset is called without a preset name; the reply reflects the mute that was just
            // set.
            NetEventArgs reply = await Await(h => MsgManager.PresetDataPulled += h, h => MsgManager.PresetDataPulled -= h,
                e => true, () => CmdManager.GetPreset(Device));

            ModuleParam values = ((DSPPreset)reply.obj).Params.Single(p => p.m_id == "current");
            ParamData mute = Assert.Single(values.datas, d => d.p_id == "OutputMute.3");
            Assert.True(Convert.ToBoolean(mute.p_value));
        }

        [Fact]
        public async Task DefaultPreset_ComesBackMarkedDefault_AndAFailedReplyRaisesNothing()
        {
            // Asked for first, the unknown preset's failure would come first, were it raised.
            NetEventArgs reply = await Await(h => MsgManager.PresetDataPulled += h, h => MsgManager.PresetDataPulled -= h, e => true, () =>
            {
                WebSocketHelper.SendMessage(Device, new JsonMsg { msg_type = JsonMsgType.PRESET_GET, contents = new PresetItem { name = "Unknown" } });
                CmdManager.GetDefaultPreset(Device);
            });

            // The reply is accepted only if IsDefault is 1.
            Assert.Equal(1, ((DSPPreset)reply.obj).IsDefault);
        }

        [Fact]
        public void DeviceSearch_SingleSearch_AndQuickIpSet_ReachUdpListener()
        {
            // Both broadcast and multicast sends are pointed at loopback, so the listener bound
            // there can receive them.
            CommonUDP.BroadcastAddress = IPAddress.Loopback;
            CommonUDP.MulticastAddress = IPAddress.Loopback;
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 6001)))
            {
                // With this timeout, Receive throws a SocketException after five seconds instead
                // of blocking the test run.
                listener.Client.ReceiveTimeout = 5000;
                CmdManager.SearchNetDevices();
                CmdManager.SearchNetDevice(Device);
                CmdManager.SetIP(new byte[] { 192, 168, 0, 20 }, "tag");

                List<byte[]> got = new List<byte[]>();
                IPEndPoint from = null;
                // The three calls together are expected to produce exactly five datagrams.
                for (int i = 0; i < 5; i++)
                {
                    got.Add(listener.Receive(ref from));
                }
                // Only the first two bytes of each datagram are compared, in arrival order.
                Assert.Equal(new[] { "1/0", "1/1", "1/2", "2/0", "2/1" }, got.Select(b => b[0] + "/" + b[1]));
                // The last datagram is compared in full; its last four bytes are the address
                // passed to SetIP.
                Assert.Equal(new byte[] { 2, 1, 0, 4, 192, 168, 0, 20 }, got[4]);
            }
        }
    }
}
