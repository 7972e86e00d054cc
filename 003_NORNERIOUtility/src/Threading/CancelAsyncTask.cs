/*
 * Adapts a CancellationTokenSource to ICancelAsync. The source comes from the constructor or the
 * property, and the parameterless constructor leaves it null, so it must be set before Cancel or
 * IsCancellationRequested is called.
 */
using System.Threading;

namespace NORNERIO.Utility.Threading
{
    public class CancelAsyncTask : ICancelAsync
    {

        private CancellationTokenSource _cancellationTokenSource;

        public CancelAsyncTask() { 
        }

        public CancelAsyncTask(CancellationTokenSource cancellationTokenSource)
        {
            this.CancelTokenSource = cancellationTokenSource;
        }

        public void Cancel()
        {
            CancelTokenSource.Cancel();
        }

        public CancellationTokenSource CancelTokenSource
        {
            get { return _cancellationTokenSource; }
            set { _cancellationTokenSource = value; }
        }

        /// <summary>
        /// Never returns true: a cancelled source makes ThrowIfCancellationRequested throw
        /// OperationCanceledException, and otherwise the result is false.
        /// </summary>
        public bool IsCancellationRequested()
        {
            if (CancelTokenSource.IsCancellationRequested)
            {
                CancelTokenSource.Token.ThrowIfCancellationRequested();
            }

            return false;
        }
    }
}
