/*
 * Packs an on/off flag and two timing values into a 12-byte array, one 32-bit unsigned integer
 * each.
 */
using System;
using System.Linq;

namespace Talmerel.NetworkConnections
{
    internal struct TCP_KeepAlive
    {
        public uint OnOff;
        public uint KeepAliveTime;
        public uint KeepAliveInterval;

        public TCP_KeepAlive(bool enable, uint detectingTime, uint milliSecondInterval)
        {
            if (enable)
            {
                OnOff = 1;
            }
            else
            {
                OnOff = 0;
            }
            KeepAliveTime = detectingTime;
            KeepAliveInterval = milliSecondInterval;
        }

        public byte[] ToBytes()
        {
            // The order is OnOff, KeepAliveTime, KeepAliveInterval, in the machine's byte order;
            // on little-endian, enable=true starts with 01 00 00 00.
            return BitConverter.GetBytes(OnOff).Concat(BitConverter.GetBytes(KeepAliveTime)).Concat(BitConverter.GetBytes(KeepAliveInterval)).ToArray();
        }
    }
}
