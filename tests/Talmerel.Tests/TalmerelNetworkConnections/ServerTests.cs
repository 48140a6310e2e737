/*
 * Tests the Server from the peer's side. A raw TcpClient on loopback reads the 32-byte frames the
 * server writes and writes frames built by Wire. Handlers push the server's events into a Log, and
 * Log.Next reads them back in order even though they are raised on other threads. Each test starts
 * a server on a system-chosen port through Wire.Listen, and using blocks dispose the server and
 * its peers. The last test compiles and runs a separate program, so a handler exception that ended
 * a process would end only that one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Talmerel.NetworkConnections;
using Xunit;

namespace Talmerel.Tests.TalmerelNetworkConnections
{
    /// <summary>Server with a plain TcpClient as its peer, speaking the frames by hand.</summary>
    public class ServerTests
    {
        [Fact]
        public void PeerGetsConnectFrameAndEachFrameIsAnsweredByItsHash()
        {
            Log log = new Log();
            int port;
            using (Server server = Wire.Listen(out port))
            {
                // Handlers run on the server's threads, so they only record into the Log and the
                // asserts read it back on this thread.
                server.OnClientConnected += (s, remote, local) => log.Add("connected");
                // Hex writes "null" for null data, so the log shows whether a frame without data
                // reached the handler as null or as an empty array.
                server.OnReceived += (s, remote, local, type, data) => log.Add(type + ":" + Wire.Hex(data));
                using (TcpClient peer = Wire.Peer(port))
                {
                    NetworkStream stream = peer.GetStream();
                    // The server writes a connect frame once it accepts. Reading exactly its 32
                    // bytes waits for the accept and leaves the stream at the start of the next
                    // frame.
                    byte[] connect = Wire.Read(stream, 32);
                    // Past the hash, the connect frame matches one built by hand with no data. Its
                    // 16 hash bytes are asserted to be all zero rather than an MD5 of the rest.
                    Assert.Equal(Wire.Frame(DefinedMessages.MSG_CONNECT, null, true).Skip(16), connect.Skip(16));
                    Assert.Equal(new byte[16], connect.Take(16));
                    Assert.Equal("connected", log.Next());

                    // Two good and two bad hashes, with and without data. The server answers each
                    // frame with a 32-byte reply of type MSG_DATA_CORRECT or MSG_DATA_ERROR, and
                    // that reply echoes the frame's first 16 bytes even when they were corrupted.
                    foreach (var sent in new[] {
                        new { Frame = Wire.Frame(7, new byte[] { 1, 2, 3 }, true), Reply = DefinedMessages.MSG_DATA_CORRECT },
                        new { Frame = Wire.Frame(8, new byte[] { 4 }, false), Reply = DefinedMessages.MSG_DATA_ERROR },
                        new { Frame = Wire.Frame(9, null, false), Reply = DefinedMessages.MSG_DATA_ERROR },
                        new { Frame = Wire.Frame(10, null, true), Reply = DefinedMessages.MSG_DATA_CORRECT } })
                    {
                        stream.Write(sent.Frame, 0, sent.Frame.Length);
                        // Reading the whole reply before the next write keeps one frame in flight,
                        // so each reply is matched to the frame just sent.
                        byte[] reply = Wire.Read(stream, 32);
                        Assert.Equal(sent.Reply, Wire.Type(reply));
                        Assert.True(Wire.SameHash(sent.Frame, reply));
                    }
                    // Only the frames whose hash matched were raised.
                    Assert.Equal("7:01-02-03", log.Next());
                    // Frame 10 carried no data and was raised with null data.
                    Assert.Equal("10:null", log.Next());
                }
            }
        }

        [Fact]
        public void CloseClientAndPeerCloseAreReported()
        {
            Log log = new Log();
            int port;
            using (Server server = Wire.Listen(out port))
            {
                server.OnClientConnected += (s, remote, local) => log.Add("connected");
                // Both peers come from loopback, so the remote port is what tells them apart in
                // the log.
                server.OnClientClosed += (s, remote, local) => log.Add("closed " + remote.Port);
                using (TcpClient first = Wire.Peer(port))
                using (TcpClient second = Wire.Peer(port))
                {
                    Wire.Read(first.GetStream(), 32);
                    Wire.Read(second.GetStream(), 32);
                    // The server sends the connect frame before it can close the connection.
                    Assert.Equal(new[] { "connected", "connected" }, new[] { log.Next(), log.Next() });
                    // The server sees each peer at loopback with the peer's own local port, and
                    // that endpoint is what IsClientConnected and CloseClient are given here.
                    IPEndPoint firstAtServer = new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)first.Client.LocalEndPoint).Port);
                    Assert.True(server.IsClientConnected(firstAtServer));

                    server.CloseClient(firstAtServer);
                    // CloseClient raises OnClientClosed for that peer, and the peer then reads 0
                    // bytes, the end of stream after an orderly close.
                    Assert.Equal("closed " + firstAtServer.Port, log.Next());
                    Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
                    Assert.False(server.IsClientConnected(firstAtServer));

                    // The port is taken before Close, which disposes the peer's socket.
                    int secondPort = ((IPEndPoint)second.Client.LocalEndPoint).Port;
                    second.Close();
                    // A close from the peer's side is reported through the same OnClientClosed
                    // event, keyed by the same port.
                    Assert.Equal("closed " + secondPort, log.Next());
                }
            }
        }

        /// <summary>
        /// A server whose OnReceived handler throws on type 7, in a process of its own: a client
        /// sends 7 then 8, and the program prints whether 8 was still raised.
        /// </summary>
        private const string ThrowingHandler = @"
using System;
using System.Net;
using System.Threading;
using Talmerel.NetworkConnections;

static class ThrowingHandler
{
    static int Main()
    {
        Server server = new Server();
        server.StartListening(0);
        ManualResetEvent received = new ManualResetEvent(false);
        server.OnReceived += (s, remote, local, type, data) =>
        {
            if (type == 7) throw new InvalidOperationException(""handler fails"");
            received.Set();
        };
        ManualResetEvent connected = new ManualResetEvent(false);
        Client client = new Client();
        client.OnConnected += (s, remote, local, succeeded) => connected.Set();
        client.Connect(new IPEndPoint(IPAddress.Loopback, server.ServerIPEndPoint.Port));
        connected.WaitOne(5000);
        client.Send(7);
        client.Send(8);
        Console.WriteLine(received.WaitOne(5000) ? ""received"" : ""lost"");
        client.Dispose();
        server.Dispose();
        return 0;
    }
}";

        [Fact]
        public void AHandlerThatThrowsDoesNotEndTheProcessOrStopLaterEvents()
        {
            // A unique temp path per run keeps runs from colliding, and the finally deletes the
            // file whether or not the asserts pass.
            string exe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            try
            {
                using (ChildProgram program = new ChildProgram(ThrowingHandler, exe, typeof(Server).Assembly.Location))
                {
                    // The child's first line must be "received". Had the throw on type 7 ended the
                    // child or stopped its receiving, it would print "lost" or nothing within the
                    // 20 s.
                    Assert.Equal("received", program.ReadLine(20000));
                    // The child must also end on its own, after disposing its client and server.
                    Assert.True(program.WaitForExit(20000));
                }
            }
            finally
            {
                // Runs after ChildProgram is disposed, and also when an assert throws.
                File.Delete(exe);
            }
        }
    }
}
