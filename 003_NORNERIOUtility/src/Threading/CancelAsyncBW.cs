/*
 * Adapts a BackgroundWorker run to ICancelAsync. Cancel marks the DoWork arguments as cancelled,
 * and IsCancellationRequested reads the worker's CancellationPending flag.
 */
using System.ComponentModel;
using System.Runtime.Remoting;

namespace NORNERIO.Utility.Threading
{
    public class CancelAsyncBW : ICancelAsync
    {
        BackgroundWorker _backgroundWorker;
        DoWorkEventArgs _eventArgs;

        public CancelAsyncBW(BackgroundWorker backgroundWorker, DoWorkEventArgs eventArg)
        {
            _backgroundWorker = backgroundWorker;
            _eventArgs = eventArg;
        }

        public void Cancel()
        {
            // Setting Cancel on the DoWork arguments makes the worker report the run as cancelled
            // once DoWork returns.
            _eventArgs.Cancel = true;
        }

        public bool IsCancellationRequested()
        {
            return _backgroundWorker.CancellationPending;
        }
    }
}
