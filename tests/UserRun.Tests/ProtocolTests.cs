/*
 * Exercises the WebSocket link on its own: a Connect with nothing listening, and a connection
 * whose device stops. Both are observed through the static WebSocketError and WebSocketClosed
 * events, whose handlers are removed in finally blocks. A last test checks the layout-file rule:
 * Base64 text is gunzipped, and any other text is used as it stands.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using quadaNix.Common;
using quadaNix.Protocol;
using Xunit;

// The device tests share the WebSocket port and static events: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserRun.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public async Task Connect_WhereNoDeviceListens_FailsAndRaisesWebSocketError()
        {
            IPAddress failed = null;
            EventHandler<NetEventArgs> handler = (s, e) => failed = e.IP;
            WebSocketHelper.WebSocketError += handler;
            try
            {
                // A failed connect returns false rather than throwing, and it raises
                // WebSocketError with the address.
                Assert.False(await WebSocketHelper.Connect(IPAddress.Loopback, 2000));
            }
            finally
            {
                WebSocketHelper.WebSocketError -= handler;
            }
            Assert.Equal(IPAddress.Loopback, failed);
            // No heartbeat entry may stay behind for an address that failed to connect.
            Assert.False(WebSocketHelper.WSclientsHeartBeat.ContainsKey(IPAddress.Loopback));
        }

        [Fact]
        public async Task DeviceThatCloses_IsReportedClosed_AndASendToItRaisesWebSocketError()
        {
            DspDevice.Device device = new DspDevice.Device(IPAddress.Loopback);
            TaskCompletionSource<IPAddress> closed = new TaskCompletionSource<IPAddress>();
            IPAddress failed = null;
            EventHandler<NetEventArgs> onClosed = (s, e) => closed.TrySetResult(e.IP);
            EventHandler<NetEventArgs> onError = (s, e) => failed = e.IP;
            WebSocketHelper.WebSocketClosed += onClosed;
            WebSocketHelper.WebSocketError += onError;
            try
            {
                device.Start();
                Assert.True(await WebSocketHelper.Connect(IPAddress.Loopback, 2000));
                device.Stop();
                // Stopping the device must raise WebSocketClosed with its address within five
                // seconds.
                Assert.Equal(IPAddress.Loopback, await closed.Task.WaitAsync(TimeSpan.FromSeconds(5)));

                // The close alone must not raise WebSocketError.
                Assert.Null(failed);
                WebSocketHelper.SendMessage(IPAddress.Loopback, new JsonMsg { msg_type = JsonMsgType.WS_HeartBeat });
                // The send to the closed address raises WebSocketError before SendMessage returns,
                // since the check follows it directly.
                Assert.Equal(IPAddress.Loopback, failed);
            }
            finally
            {
                WebSocketHelper.WebSocketClosed -= onClosed;
                WebSocketHelper.WebSocketError -= onError;
                // Stopping again covers a failure that happens before the device is stopped inside
                // the try block.
                device.Stop();
            }
        }

        /// <summary>What OpenJsonFile does with the text of a layout file.</summary>
        private static string ReadLayout(string text)
        {
            // Plain JSON is expected to fail the Base64 test, for example because of its braces
            // and quotes, so it is returned unchanged.
            return Lib.IsBase64(text) ? ZipHelper.Decompress(text) : text;
        }

        [Fact]
        public void LayoutFile_CompressedOrPlain_ComesBackAsItsJson()
        {
            string json = "{\"pages\":[{\"name\":\"Mixer\",\"controls\":[]}]}";
            MemoryStream compressed = new MemoryStream();
            // The zip stream is disposed before ToArray so all compressed bytes are flushed.
            // MemoryStream.ToArray still works after the stream is closed.
            using (GZipStream zip = new GZipStream(compressed, CompressionMode.Compress))
            {
                zip.Write(Encoding.UTF8.GetBytes(json));
            }

            Assert.Equal(json, ReadLayout(json));
            // A trailing line break must not stop the text from being recognised as Base64.
            Assert.Equal(json, ReadLayout(Convert.ToBase64String(compressed.ToArray()) + "\r\n"));
        }
    }
}
