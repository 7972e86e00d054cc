/*
 * Typed work arguments: the argument is fixed at construction, Result is settable, and the Cancel
 * flag comes from CancelEventArgs.
 */
using System.ComponentModel;

namespace NORNERIO.Utility.Threading
{
  
    public sealed class DoWorkEventArgs<TArgument, TResult> : CancelEventArgs
    {
        public DoWorkEventArgs(TArgument argument) { Argument = argument; }

        public TArgument Argument { get; private set; }

        public TResult Result { get; set; }
    }
}
