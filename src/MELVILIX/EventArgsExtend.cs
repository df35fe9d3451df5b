/*
 * Reads values back out of an IEventArgs by testing for the exact EventArgs type with the
 * requested type arguments.
 */
namespace MELVILIX
{
    public static class EventArgsExtend
    {
        public static bool GetValue<T>(this IEventArgs args, out T arg1)
        {
            arg1 = default(T);
            // A null argument or different type arguments, such as an EventArgs<int> read as long,
            // fail this test, which leaves the defaults in place and returns false.
            if (args is EventArgs<T>)
            {
                arg1 = (args as EventArgs<T>).Arg;
                return true;
            }
            return false;
        }

        public static bool GetValue<T1, T2>(this IEventArgs args, out T1 arg1, out T2 arg2)
        {
            arg1 = default(T1);
            arg2 = default(T2);
            if (args is EventArgs<T1, T2>)
            {
                arg1 = (args as EventArgs<T1, T2>).Arg1;
                arg2 = (args as EventArgs<T1, T2>).Arg2;
                return true;
            }
            return false;
        }
    }
}
