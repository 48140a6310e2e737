/*
 * Builds and reads the wire frames by hand. Each frame has a 32-byte header: a 16-byte MD5 hash,
 * the APP_FLAG bytes from offset 16, the data length at 24 and the type at 28, followed by the
 * data. Tests use Frame and Reply to play either end, Read and ReadFrame to take whole frames off
 * a stream, and Type and SameHash to check them. Listen and Peer set up the loopback pair, and Log
 * collects events raised on the server's threads for the test thread to take in order.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Talmerel.NetworkConnections;
using Xunit;

namespace Talmerel.Tests.TalmerelNetworkConnections
{
    /// <summary>
    /// The frame format written out by hand, for peers that stand on the other end of a real
    /// Server or Client; and a log that waits for events raised on other threads.
    /// </summary>
    internal static class Wire
    {
        /// <summary>
        /// The hash covers everything from offset 16 to the end, header tail and data alike. For
        /// example, Frame(7, {1,2,3}, true) is 35 bytes, with 3 at offset 24, 7 at 28 and the data
        /// at 32.
        /// </summary>
        public static byte[] Frame(uint type, byte[] data, bool goodHash)
        {
            // Null data means an empty payload: length 0 and a bare 32-byte header.
            int length = data == null ? 0 : data.Length;
            byte[] frame = new byte[32 + length];
            Encoding.ASCII.GetBytes(DataConst.APP_FLAG).CopyTo(frame, 16);
            BitConverter.GetBytes((uint)length).CopyTo(frame, 24);
            BitConverter.GetBytes(type).CopyTo(frame, 28);
            if (data != null)
            {
                data.CopyTo(frame, 32);
            }
            using (MD5 md5 = MD5.Create())
            {
                // The hash is computed only after the header and data are in place, since any
                // later write at offset 16 or beyond would leave it stale.
                md5.ComputeHash(frame, 16, frame.Length - 16).CopyTo(frame, 0);
            }
            // XOR with 0xFF always changes the first hash byte, so a bad frame differs from the
            // correct hash in exactly that byte, while XOR with 0 leaves it as is.
            frame[0] ^= (byte)(goodHash ? 0 : 0xFF);
            return frame;
        }

        /// <summary>The 32-byte answer to a frame: its hash, no data, the given type.</summary>
        public static byte[] Reply(uint type, byte[] frame)
        {
            byte[] reply = Frame(type, null, true);
            // Copies the answered frame's 16 hash bytes over the reply's own, so the reply echoes
            // the hash as SameHash expects; the reply's hash then no longer covers its own
            // contents.
            Array.Copy(frame, reply, 16);
            return reply;
        }

        /// <summary>Reads one frame: its header, then as many bytes as the header's length.</summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] head = Read(stream, 32);
            // The length field says how many data bytes follow the header; for example, a header
            // with 3 at offset 24 returns 35 bytes in all.
            return head.Concat(Read(stream, (int)BitConverter.ToUInt32(head, 24))).ToArray();
        }

        public static byte[] Read(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            // Stream.Read may return fewer bytes than asked, so this loops until count bytes are
            // in. A 0 means the other end closed, and that fails the test instead of looping
            // forever.
            for (int read = 0; read < count; )
            {
                int n = stream.Read(buffer, read, count - read);
                Assert.True(n > 0, "the other end closed");
                read += n;
            }
            return buffer;
        }

        public static uint Type(byte[] frame)
        {
            return BitConverter.ToUInt32(frame, 28);
        }

        public static bool SameHash(byte[] frame1, byte[] frame2)
        {
            return frame1.Take(16).SequenceEqual(frame2.Take(16));
        }

        public static string Hex(byte[] data)
        {
            return data == null ? "null" : BitConverter.ToString(data);
        }

        public static TcpClient Peer(int port)
        {
            TcpClient peer = new TcpClient();
            peer.Connect(IPAddress.Loopback, port);
            // A 5 s receive timeout makes a missing frame fail the test with an exception instead
            // of blocking forever.
            peer.ReceiveTimeout = 5000;
            return peer;
        }

        public static Server Listen(out int port)
        {
            Server server = new Server();
            // Port 0 lets the system choose a free port, which is read back from ServerIPEndPoint
            // for the peers.
            Assert.True(server.StartListening(0));
            port = server.ServerIPEndPoint.Port;
            return server;
        }
    }

    /// <summary>
    /// Thread-safe queue of event descriptions: Add is called from handlers on any thread, and Next
    /// takes the items in the order they were added.
    /// </summary>
    internal sealed class Log
    {
        private readonly BlockingCollection<string> _items = new BlockingCollection<string>();

        public void Add(string item)
        {
            _items.Add(item);
        }

        public string Next()
        {
            string item;
            // Waits up to 5 s and returns a marker text on timeout, so an Assert.Equal shows which
            // event never came instead of hanging.
            return _items.TryTake(out item, 5000) ? item : "(nothing within 5 s)";
        }

        public int Count
        {
            get { return _items.Count; }
        }
    }
}
