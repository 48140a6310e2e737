/*
 * Run registers handlers on a Server and a Client, then connects them over loopback. Three events
 * let the main thread follow the handler callbacks: connected lets the sends start only after a
 * successful connect, received counts the messages as they arrive, and disconnected decides the
 * exit code. The server's connect handler stores the client's endpoint in clientAtServer, and
 * every server-side send below addresses that endpoint. Run returns 1 if listening fails, the
 * connect fails or times out, or no disconnect is reported in time; otherwise it returns 0.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using SharpChinese.Talmerel.NetworkConnections;
using Talmerel.NetworkConnections;

namespace Talmerel.Examples
{
    /// <summary>
    /// A Server and a Client on a loopback port (the first argument, by default DataConst.TP_PORT)
    /// exchange typed messages both ways, with and without data, first through the Chinese-named
    /// wrappers, then directly; then the client disconnects and the server reports it.
    /// </summary>
    public static class NetworkConnectionsExample
    {
        public static int Run(string[] args)
        {
            // ushort.Parse throws on a non-numeric or out-of-range argument, for example "70000",
            // so no example runs.
            ushort port = args.Length > 0 ? ushort.Parse(args[0]) : DataConst.TP_PORT;
            // Written by the server's connect handler and read by the four server sends; it stays
            // null until that handler has run.
            IPEndPoint clientAtServer = null;
            bool isConnected = false;
            ManualResetEventSlim connected = new ManualResetEventSlim(false);
            ManualResetEventSlim disconnected = new ManualResetEventSlim(false);
            // Nine sends follow: five through the wrappers (100, 101, 102, 200, 201) and four
            // directly (103, 104, 202, 203). Each receive handler signals once per message, so
            // this count must match the number of sends, because Signal throws once the count is
            // already zero.
            CountdownEvent received = new CountdownEvent(9);

            using (Server server = new Server())
            using (Client client = new Client())
            {
                server.当有新客户端连接后执行((s, remote, local) =>
                {
                    clientAtServer = remote;
                    Console.WriteLine("server: client {0} connected", remote);
                });
                server.当收到数据后执行((s, remote, local, type, data) =>
                {
                    Console.WriteLine("server: received type {0}, {1}", type, Describe(data));
                    received.Signal();
                });
                server.当客户端断开后执行((s, remote, local) =>
                {
                    Console.WriteLine("server: client {0} disconnected", remote);
                    disconnected.Set();
                });
                // The using blocks dispose both the server and the client on this early return
                // too.
                if (server.开始监听(port) == false)
                {
                    Console.WriteLine("cannot listen on port {0}", port);
                    return 1;
                }

                client.当客户端连接后执行((s, remote, local, succeeded) =>
                {
                    Console.WriteLine("client: connect to {0}: {1}", remote, succeeded ? "succeeded" : "failed");
                    isConnected = succeeded;
                    connected.Set();
                });
                client.当客户端接收到数据后执行((s, remote, local, type, data) =>
                {
                    Console.WriteLine("client: received type {0}, {1}", type, Describe(data));
                    received.Signal();
                });
                client.当客户端关闭后执行((s, remote, local) => Console.WriteLine("client: closed the connection"));
                // The connect outcome is read from the handler's flag after the wait below, not
                // from this call.
                client.连接(new IPEndPoint(IPAddress.Loopback, port));
                // A timeout and a failed connect both end the run with 1.
                if (connected.Wait(DataConst.LONG_TIME_OUT) == false || isConnected == false)
                {
                    return 1;
                }

                byte[] text = Encoding.UTF8.GetBytes("hello");
                Console.WriteLine("-- through the Chinese-named wrappers");
                Show("client 100, no data", client.发送数据(100));
                Show("client 101, \"hello\"", client.发送数据(101, text, DataConst.SHORT_TIME_OUT));
                Show("client 102, \"hello\", without waiting", client.快速发送数据(102, text));
                Show("server 200, no data", server.发送数据(clientAtServer, 200, DataConst.SHORT_TIME_OUT));
                Show("server 201, \"hello\"", server.发送数据(clientAtServer, 201, text, DataConst.SHORT_TIME_OUT));

                Console.WriteLine("-- directly");
                // Offset 1 and length 3 select bytes 1 to 3 of "hello", so the server should print
                // "ell".
                Show("client 103, \"ell\" (offset 1, length 3)", client.Send(103, text, 1, 3, DataConst.SHORT_TIME_OUT));
                Show("client 104, no data, without waiting", client.SimpleSend(104, null, 0, 0));
                Show("server 202, \"hello\"", server.Send(clientAtServer, 202, text, DataConst.SHORT_TIME_OUT));
                Show("server 203, no data, without waiting", server.SimpleSend(clientAtServer, 203, null));

                // Gives the nine messages time to arrive before the client disconnects; the exit
                // code depends only on the disconnect wait.
                received.Wait(DataConst.LONG_TIME_OUT);
                Console.WriteLine("-- the client disconnects");
                client.断开连接();
                return disconnected.Wait(DataConst.LONG_TIME_OUT) ? 0 : 1;
            }
        }

        private static void Show(string what, bool result)
        {
            // Send is true once the other side acknowledged the frame, SimpleSend once it is sent.
            Console.WriteLine("send {0}: {1}", what, result);
        }

        /// <summary>
        /// A null array prints "no data"; otherwise the bytes are decoded as UTF-8 and quoted, so
        /// the bytes of "hello" print as "hello" in quotes.
        /// </summary>
        private static string Describe(byte[] data)
        {
            return data == null ? "no data" : "\"" + Encoding.UTF8.GetString(data) + "\"";
        }
    }
}
