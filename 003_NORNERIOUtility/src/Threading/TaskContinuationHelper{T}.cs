/*
 * Generic variant whose success, fault and cancel callbacks are fixed at construction and run on
 * the synchronization context captured when the instance is made. A derived class calls the
 * protected RunTask, which builds a fresh token source, asks getTaskFunc for the work task, and
 * then runs RunContinuations on a pool thread. RunContinuations waits for the work task and for
 * the callback matching its final status, and the token source is disposed once that is done.
 * Cancel targets the most recent run's source, and ContinueRunningTask chains onto the running
 * task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NORNERIO.Utility.Threading
{
    public class TaskContinuationHelper<T>
    {
        /// <summary>
        /// As in the non-generic helper, construction needs a current synchronization context or
        /// FromCurrentSynchronizationContext throws.
        /// </summary>
        private readonly TaskScheduler _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        private readonly Action<System.Collections.Generic.IEnumerable<Exception>> _actExcept;
        private readonly Action<T> _actSucceed;
        private Action _actCancel;
        /// <summary>
        /// Set by each RunTask; it is null until the first run, so Cancel before then throws
        /// NullReferenceException.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public TaskContinuationHelper(Action<T> actSucceed) : this(actSucceed, null, null)
        {
        }

        public TaskContinuationHelper(Action<T> actSucceed, Action actCancel) :this(actSucceed, null, actCancel)
        {
        }

        public TaskContinuationHelper(Action<T> actSucceed, Action<System.Collections.Generic.IEnumerable<System.Exception>> actExcept, Action actCancel)
        {
            _actSucceed = actSucceed;
            _actExcept = actExcept;
            _actCancel = actCancel;
        }

        /// <summary>
        /// Replaced by every RunTask call; it completes after the continuations end and the run's
        /// token source is disposed.
        /// </summary>
        protected Task RunningTask { get; private set; }


        protected void RunTask(Func<TaskFactory, CancellationTokenSource, Task<T>> getTaskFunc)
        {
            // A new source is made for each run and disposed in the finally once the continuations
            // end. Each run keeps its own source, so a run that ends disposes no later run's one.
            var cancellationTokenSource = _cancellationTokenSource = new CancellationTokenSource();
            TaskFactory tf = new TaskFactory(TaskScheduler.Default);
            var workTask = getTaskFunc(tf, cancellationTokenSource);

            this.RunningTask = tf.StartNew(() => {
                try
                {
                    RunContinuations(workTask);
                }
                finally
                {
                    cancellationTokenSource.Dispose();
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancels only the source of the most recent RunTask call.
        /// </summary>
        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Because it blocks until the callback has run on the captured context, calling it on that
        /// context's own thread would wait forever. Unlike the non-generic helper it keeps no copy
        /// of the work task's exception.
        /// </summary>
        public TaskStatus RunContinuations(Task<T> workTask)
        {
            Task taskSucceed = null, taskExcept = null, taskCancel = null;
            if (_actSucceed != null)
            {
                taskSucceed =
                    workTask.ContinueWith((w) =>{ _actSucceed(w.Result); }, 
                        CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, _scheduler);
            }
            if (_actExcept != null)
            {
                taskExcept =
                    workTask.ContinueWith((t) =>
                        {
                            _actExcept(t.Exception.InnerExceptions.ToList());
                        }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, _scheduler);
            }
            if (_actCancel != null)
            {
                taskCancel =
                    workTask.ContinueWith((_) => {_actCancel();}, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, _scheduler);
            }

            try
            {
                workTask.Wait();
            }
            catch (AggregateException ae)
            {
                // Every inner exception is marked handled; the outcome is taken from Status below.
                ae.Handle((oe) => { return true; });
            }

            switch (workTask.Status)
            {
                case TaskStatus.Canceled:
                    // Only the continuation matching the final status is waited on, since the
                    // others end cancelled and waiting on them would throw.
                    if (taskCancel != null)
                        taskCancel.Wait();
                    break;
                case TaskStatus.RanToCompletion:
                    if (taskSucceed != null)
                        taskSucceed.Wait();
                    break;
                case TaskStatus.Faulted:
                    if (taskExcept != null)
                        taskExcept.Wait();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Impossible status!");
            }
            return workTask.Status;
        }

        /// <summary>
        /// Throws ApplicationException before the first RunTask. The continuation is scheduled on
        /// the context current at this call.
        /// </summary>
        public Task ContinueRunningTask(Action<Task> act)
        {
            if (this.RunningTask == null)
            {
                throw new ApplicationException("Задача не запущена!");
            }
            return this.RunningTask.ContinueWith(act, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

    }
}
