/*
 * Wraps one or two typed values behind IEventArgs. The private constructors force creation through
 * CreateEventArgs, and the values are read-only. Their internal fields are read back by the
 * GetValue extensions.
 */
using System;

namespace MELVILIX
{
    public class EventArgs<T> : IEventArgs
    {
        internal readonly T Arg;

        private EventArgs(T arg)
        {
            Arg = arg;
        }

        public static IEventArgs CreateEventArgs(T val)
        {
            return new EventArgs<T>(val);
        }

        /// <summary>
        /// The count is fixed by the wrapper type, not by the stored values.
        /// </summary>
        public int GetArgCount()
        {
            return 1;
        }
    }

    public class EventArgs<T1, T2> : IEventArgs
    {
        internal readonly T1 Arg1;

        internal readonly T2 Arg2;

        private EventArgs(T1 arg1, T2 arg2)
        {
            Arg1 = arg1;
            Arg2 = arg2;
        }

        public static IEventArgs CreateEventArgs(T1 val, T2 val2)
        {
            return new EventArgs<T1, T2>(val, val2);
        }

        public int GetArgCount()
        {
            return 2;
        }
    }
}
