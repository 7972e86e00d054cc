/*
 * Holds three callbacks, one each for a successful result, a list of exceptions and a
 * cancellation. Their types match the ones TaskContinuationHelper.RunTask takes.
 */
using System;
using System.Collections.Generic;

namespace NORNERIO.Utility.Threading
{
    public class ContinuationsHolder<T>
    {
        public ContinuationsHolder(Action<T> actSucceed, Action<IEnumerable<Exception>> actExcept, Action actCancel)
        {
            ActSucceed = actSucceed; 
            ActExcept = actExcept; 
            ActCancel = actCancel; 
        }

        public Action<T> ActSucceed { get; set; }
        public Action<IEnumerable<Exception>> ActExcept { get; set; }
        public Action ActCancel { get; set; }
    }
}
