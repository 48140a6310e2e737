/*
 * Holds one command as an integer type code with two integer arguments and a double time value,
 * and is marked serializable.
 */
using System;

namespace RemoteControlPlugin
{
    [Serializable]
    public class CommandWithTimestamp
    {
        public int Type;
        public int Arg0;
        public int Arg1;

        public double Time;

        public CommandWithTimestamp()
        { }

        public CommandWithTimestamp(int type,
            int arg0, int arg1,
            double time)
        {
            this.Type = type;
            this.Arg0 = arg0;
            this.Arg1 = arg1;
            this.Time = time;
        }
    }
}
