/*
 * Carries receive state for one socket: the socket itself, a buffer allocated to the given size, a
 * FrameHeader slot, a read offset starting at zero and an IsHeadFrame flag starting true.
 */
using System.Net.Sockets;

namespace Talmerel.NetworkConnections
{
    internal class StateObject
    {
        public Socket WorkSocket; // Client  socket.
        public FrameHeader FrameHeader;

        public byte[] Buffer; // Receive buffer.
        public int BufferSize; // Size of receive buffer.
        public bool IsHeadFrame = true;

        public int ReadOffset;

        public StateObject(int bufferSize, Socket workSocket)
        {
            BufferSize = bufferSize;
            Buffer = new byte[bufferSize];
            WorkSocket = workSocket;
        }
    }
}
