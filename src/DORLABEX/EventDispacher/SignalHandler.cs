namespace DORLABEX.EventDispacher
{
    /// <summary>
    /// The handler shapes a Signal and a LazySignal call, with 0 to 4 arguments.
    /// </summary>
    public delegate void SignalHandler();
    public delegate void SignalHandler<T1>(T1 arg1);
    public delegate void SignalHandler<T1, T2>(T1 arg1, T2 arg2);
    public delegate void SignalHandler<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
    public delegate void SignalHandler<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    /// <summary>
    /// Thrown by a handler to stop the rest of an Emit pass on an interruptable signal.
    /// </summary>
    public class SignalInterruptor : System.Exception
    {
    }
}
