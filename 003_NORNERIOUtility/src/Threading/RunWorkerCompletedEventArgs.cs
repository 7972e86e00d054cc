/*
 * Typed completion arguments carrying a result, an error and a cancelled flag, all set once in the
 * constructor.
 */
using System;
using System.ComponentModel;

namespace NORNERIO.Utility.Threading
{
    public sealed class RunWorkerCompletedEventArgs<T> : EventArgs
    {
        public RunWorkerCompletedEventArgs(T result, Exception error, bool cancelled)
        {
            Result = result;
            Error = error;
            Cancelled = cancelled;
        }

        /// <summary>
        /// Allows use wherever the non-generic AsyncCompletedEventArgs is expected; Result is boxed
        /// and passed as its user state.
        /// </summary>
        public static implicit operator AsyncCompletedEventArgs(RunWorkerCompletedEventArgs<T> e)
        {
            return new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.Result);
        }

        public bool Cancelled { get; private set; }

        public Exception Error { get; private set; }

        public T Result { get; private set; }
    }
}
