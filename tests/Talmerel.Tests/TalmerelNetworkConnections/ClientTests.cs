/*
 * Drives Client through connect, send, acknowledgement, resend, timeout and close cases over
 * loopback TCP. Connect and Listen attach handlers that turn each event into a text entry, and the
 * tests compare those entries in order. A test parses the client's port out of the server's
 * "connected <port>" entry so the server can address that client. The raw-peer tests build, read
 * and answer frames with Wire, so they can drive acknowledgements, errors and silence directly.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Talmerel.NetworkConnections;
using Xunit;

namespace Talmerel.Tests.TalmerelNetworkConnections
{
    /// <summary>Client against the project's Server, and against a plain TcpListener.</summary>
    public class ClientTests
    {
        private static Client Connect(int port, Log log)
        {
            Client client = new Client();
            // Handlers are attached before Connect so that the connect outcome has a handler to
            // report to.
            client.OnConnected += (s, remote, local, succeeded) => log.Add("connected " + succeeded);
            client.OnClientClosed += (s, remote, local) => log.Add("client closed");
            client.OnServerClosed += (s, remote, local) => log.Add("server closed");
            client.OnReceived += (s, remote, local, type, data) => log.Add(type + ":" + Wire.Hex(data));
            client.Connect(new IPEndPoint(IPAddress.Loopback, port));
            return client;
        }

        private static Server Listen(Log log, out int port)
        {
            Server server = Wire.Listen(out port);
            // Entries carry the client's remote port: "connected 51234" gives 51234 through
            // Substring(10), and "closed" plus Substring(9) rebuilds "closed 51234" for the same
            // client.
            server.OnClientConnected += (s, remote, local) => log.Add("connected " + remote.Port);
            server.OnClientClosed += (s, remote, local) => log.Add("closed " + remote.Port);
            server.OnReceived += (s, remote, local, type, data) => log.Add(type + ":" + Wire.Hex(data));
            return server;
        }

        [Fact]
        public void ConnectTellsBothSidesAndSendsAreAcknowledgedAndRaisedBothWays()
        {
            Log serverLog = new Log();
            Log clientLog = new Log();
            int port;
            using (Server server = Listen(serverLog, out port))
            using (Client client = Connect(port, clientLog))
            {
                Assert.Equal("connected True", clientLog.Next());
                string connected = serverLog.Next();
                IPEndPoint clientAtServer = new IPEndPoint(IPAddress.Loopback, int.Parse(connected.Substring(10)));

                Assert.True(client.Send(10));
                Assert.True(client.Send(11, new byte[] { 1, 2, 3 }, 2000));
                // Offset 1 and count 2 of {1,2,3,4} send 02-03.
                Assert.True(client.Send(12, new byte[] { 1, 2, 3, 4 }, 1, 2, 2000));
                // Offset 1 plus count 2 runs past the 2-byte array, so the send fails and type 13
                // never reaches the server log; type 16 below fails the same way, since 2 + 1 > 2.
                Assert.False(client.Send(13, new byte[2], 1, 2, 2000));
                Assert.True(client.SimpleSend(14, new byte[] { 5, 6, 7 }, 2, 1));
                Assert.True(client.SimpleSend(15, null, 0, 0));
                Assert.False(client.SimpleSend(16, new byte[2], 2, 1));
                Assert.Equal("10:null", serverLog.Next());
                Assert.Equal("11:01-02-03", serverLog.Next());
                Assert.Equal("12:02-03", serverLog.Next());
                Assert.Equal("14:07", serverLog.Next());
                Assert.Equal("15:null", serverLog.Next());

                // The server addresses the client through the endpoint rebuilt from its connect
                // entry.
                Assert.True(server.Send(clientAtServer, 20, 2000));
                Assert.True(server.Send(clientAtServer, 21, new byte[] { 9 }, 2000));
                Assert.Equal("20:null", clientLog.Next());
                Assert.Equal("21:09", clientLog.Next());
            }
        }

        [Fact]
        public void LargeFramesAndAcknowledgementsGoingOutTogetherStayWhole()
        {
            Log serverLog = new Log();
            Log clientLog = new Log();
            int port;
            int received = 0;
            byte[] large = new byte[768000];
            // A fixed seed gives the same 768000 random bytes on every run.
            new System.Random(1).NextBytes(large);
            using (Server server = Listen(serverLog, out port))
            using (Client client = new Client())
            {
                client.OnReceived += (s, remote, local, type, data) =>
                {
                    // Only exact copies are counted, so a frame cut short or mixed with an
                    // acknowledgement would leave received below 10.
                    if (type == 30 && System.Linq.Enumerable.SequenceEqual(data, large))
                    {
                        System.Threading.Interlocked.Increment(ref received);
                    }
                };
                client.OnConnected += (s, remote, local, succeeded) => clientLog.Add("connected " + succeeded);
                client.Connect(new IPEndPoint(IPAddress.Loopback, port));
                // The client sends only once it has read the server's connect frame.
                Assert.Equal("connected True", clientLog.Next());
                IPEndPoint clientAtServer = new IPEndPoint(IPAddress.Loopback, int.Parse(serverLog.Next().Substring(10)));
                // The server sends large frames while it acknowledges the client's small ones
                // from its receive thread.
                Task<bool> sending = Task.Run(delegate
                {
                    bool all = true;
                    for (int i = 0; i < 10; i++)
                    {
                        all &= server.Send(clientAtServer, 30, large, 5000);
                    }
                    return all;
                });
                Stopwatch watch = Stopwatch.StartNew();
                while (!sending.IsCompleted && watch.ElapsedMilliseconds < 60000)
                {
                    // Each client send waits for its acknowledgement while the server's large
                    // frames are in flight, so both kinds of traffic share the connection at once.
                    Assert.True(client.Send(31, new byte[] { 1 }, 5000));
                }
                Assert.True(sending.Result);
                // Received frames are raised in order on the client's own thread.
                while (received < 10 && watch.ElapsedMilliseconds < 60000)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal(10, received);
            }
        }

        [Fact]
        public async Task SendResendsAfterDataErrorAndFailsWhenNeverAcknowledged()
        {
            Log log = new Log();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (Client client = Connect(((IPEndPoint)listener.LocalEndpoint).Port, log))
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    peer.ReceiveTimeout = 5000;
                    NetworkStream stream = peer.GetStream();
                    byte[] connect = Wire.Frame(DefinedMessages.MSG_CONNECT, null, true);
                    // The connect frame is written with its first 16 bytes zeroed, and the client
                    // still accepts it.
                    System.Array.Clear(connect, 0, 16);
                    stream.Write(connect, 0, 32);
                    Assert.Equal("connected True", log.Next());

                    // Send blocks until it is acknowledged, so it runs on a task while the test
                    // plays the server side.
                    Task<bool> send = Task.Run(() => client.Send(30, new byte[] { 1 }, 5000));
                    byte[] frame = Wire.ReadFrame(stream);
                    Assert.Equal(Wire.Frame(30, new byte[] { 1 }, true), frame);
                    // A data-error reply makes the client send the identical frame again; only the
                    // data-correct reply ends the send with true.
                    stream.Write(Wire.Reply(DefinedMessages.MSG_DATA_ERROR, frame), 0, 32);
                    Assert.Equal(frame, Wire.ReadFrame(stream));
                    stream.Write(Wire.Reply(DefinedMessages.MSG_DATA_CORRECT, frame), 0, 32);
                    Assert.True(await send);

                    Stopwatch watch = Stopwatch.StartNew();
                    // With no reply, the send returns false after its 300 ms timeout; the range
                    // allows for timer slack, and the frame was still written to the peer.
                    Assert.False(client.Send(31, null, 300));
                    Assert.InRange(watch.ElapsedMilliseconds, 290, 3000);
                    Assert.Equal(Wire.Frame(31, null, true), Wire.ReadFrame(stream));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void DisconnectAndCloseClientAreReportedOnTheOtherSide()
        {
            Log serverLog = new Log();
            Log clientLog = new Log();
            int port;
            using (Server server = Listen(serverLog, out port))
            using (Client client = Connect(port, clientLog))
            {
                Assert.Equal("connected True", clientLog.Next());
                string connected = serverLog.Next();
                // Disconnect is reported on the client and, under the same port, on the server.
                client.Disconnect();
                Assert.Equal("client closed", clientLog.Next());
                Assert.Equal("closed" + connected.Substring(9), serverLog.Next());

                // The same Client object connects again after a disconnect.
                client.Connect(new IPEndPoint(IPAddress.Loopback, port));
                Assert.Equal("connected True", clientLog.Next());
                connected = serverLog.Next();
                // A close from the server side reaches the client as a server close, and later
                // sends fail.
                server.CloseClient(new IPEndPoint(IPAddress.Loopback, int.Parse(connected.Substring(10))));
                Assert.Equal("server closed", clientLog.Next());
                Assert.False(client.Send(40));
            }
        }

        [Fact]
        public void AClientConnectedAgainAtOnceIsNotDroppedByItsOldSocketsLateClose()
        {
            Log serverLog = new Log();
            Log clientLog = new Log();
            int port;
            using (Server server = Listen(serverLog, out port))
            using (Client client = Connect(port, clientLog))
            {
                Assert.Equal("connected True", clientLog.Next());
                serverLog.Next();
                // Connected again from the close handler, the new socket takes the old one's
                // handle number before the old socket's aborted receive reports its close.
                string[] again = new string[2];
                // Attached after the first connection, this handler reconnects from inside the
                // close event and reads the next two entries there.
                client.OnClientClosed += delegate
                {
                    client.Connect(new IPEndPoint(IPAddress.Loopback, port));
                    again[0] = clientLog.Next();
                    again[1] = clientLog.Next();
                };
                client.Disconnect();
                Assert.Equal(new[] { "client closed", "connected True" }, again);
                // Waits so that a late close report from the old socket would have time to arrive;
                // a send must still succeed, and no entry may be left in the log.
                System.Threading.Thread.Sleep(200);
                Assert.True(client.Send(41));
                Assert.Equal(0, clientLog.Count);
            }
        }

        [Fact]
        public void ConnectFailsWithoutConnectFrameAndOnClosedPort()
        {
            Log log = new Log();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            using (Client client = Connect(port, log))
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    // A data-correct frame sent in place of the connect frame makes the connect
                    // fail.
                    byte[] other = Wire.Frame(DefinedMessages.MSG_DATA_CORRECT, null, true);
                    peer.GetStream().Write(other, 0, 32);
                    Assert.Equal("connected False", log.Next());
                }
                listener.Stop();

                // With the listener stopped nothing accepts the connection, so the connect reports
                // failure through the same event.
                client.Connect(new IPEndPoint(IPAddress.Loopback, port));
                Assert.Equal("connected False", log.Next());
            }
        }
    }
}
