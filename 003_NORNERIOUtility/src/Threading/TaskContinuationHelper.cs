/*
 * Runs a caller-built task and hands its outcome to one of three callbacks on the synchronization
 * context captured when the helper was created. RunTask calls the factory delegate on the calling
 * thread with the helper's token source, then starts RunContinuations on a thread-pool thread.
 * RunContinuations attaches success, fault and cancel continuations scheduled to the captured
 * context, waits for the work task, and then waits for the continuation that matches the final
 * status. RunningTask therefore completes only after that callback has run, and
 * ContinueRunningTask chains further work onto it. Cancel and Dispose act on the shared token
 * source, and FromApm wraps a Begin/End pair into a Task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NORNERIO.Utility.Threading
{
    public class TaskContinuationHelper : IDisposable
    {
        /// <summary>
        /// Captured in the constructor, so the helper must be created on a thread that has a
        /// synchronization context; otherwise FromCurrentSynchronizationContext throws
        /// InvalidOperationException. All callbacks are posted to this context.
        /// </summary>
        private readonly TaskScheduler _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// When true, RunContinuations stores the work task's AggregateException in
        /// WorkTaskException before swallowing it.
        /// </summary>
        private bool _holdWorkException;

        public TaskContinuationHelper() : this(new CancellationTokenSource(), false)
        {
        }

        public TaskContinuationHelper(CancellationTokenSource cancellationTokenSource) :this(cancellationTokenSource, false)
        {
        }

        public TaskContinuationHelper(CancellationTokenSource cancellationTokenSource, bool holdWorkException)
        {
            _cancellationTokenSource = cancellationTokenSource;
            _holdWorkException = holdWorkException;
        }

        public Task RunningTask { get; private set; }


        /// <summary>
        /// The same token source is passed to every run of this instance. RunningTask here is a
        /// plain Task, so the final status is not exposed.
        /// </summary>
        public void RunTask<T>(Func<TaskFactory, CancellationTokenSource, Task<T>> getTaskFunc, Action<T> actSucceed, Action<System.Collections.Generic.IEnumerable<Exception>> actExcept, Action actCancel)
        {

            TaskFactory tf = new TaskFactory(TaskScheduler.Default);
            var workTask = getTaskFunc(tf, _cancellationTokenSource);

            this.RunningTask = tf.StartNew(() => {
                RunContinuations(workTask, actSucceed, actExcept, actCancel);
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public void RunTask<T>(Func<CancellationTokenSource, Task<T>> getTaskFunc, Action<T> actSucceed, Action<System.Collections.Generic.IEnumerable<Exception>> actExcept, Action actCancel)
        {

            // Here too RunContinuations runs on a pool thread, since waiting on the calling thread
            // would keep it from running the callback queued to its context. RunningTask ends
            // after the callback, with the final TaskStatus as its result.
            var workTask = getTaskFunc(_cancellationTokenSource);

            this.RunningTask = Task.Factory.StartNew<object>(() => RunContinuations(workTask, actSucceed, actExcept, actCancel),
                CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Bridges an APM callback to a task: a successful endMethod completes it,
        /// OperationCanceledException cancels it, and any other exception faults it. The Try
        /// setters keep a second completion from throwing.
        /// </summary>
        private static AsyncCallback Callback(Action<IAsyncResult> endMethod, TaskCompletionSource<object> tcs)
        {
            return asyncResult =>
            {
                try
                {
                    endMethod(asyncResult);
                    tcs.TrySetResult(null);
                }
                catch (OperationCanceledException)
                {
                    tcs.TrySetCanceled();
                }
                catch (Exception exc)
                {
                    tcs.TrySetException(exc);
                }
            };
        }

        /// <summary>
        /// Each continuation uses an Only* option, so only the one matching the work task's final
        /// state runs and the others end cancelled. The method blocks until that callback has
        /// finished on the captured context. If the callback throws, the Wait below throws and the
        /// running task faults.
        /// </summary>
        private TaskStatus RunContinuations<T>(Task<T> workTask, Action<T> actSucceed, Action<System.Collections.Generic.IEnumerable<Exception>> actExcept, Action actCancel)
        {
            Task taskSucceed = null, taskExcept = null, taskCancel = null;
            if (actSucceed != null)
            {
                taskSucceed =
                    workTask.ContinueWith((w) => {
                        actSucceed(w.Result);
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, _scheduler);
            }
            if (actExcept != null)
            {
                taskExcept =
                    workTask.ContinueWith((t) =>
                    {
                        actExcept(t.Exception.InnerExceptions.ToList());
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, _scheduler);
            }
            if (actCancel != null)
            {
                taskCancel =
                    workTask.ContinueWith((_) => {
                        actCancel();
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, _scheduler);
            }

            try
            {
                // Waiting rethrows a fault or cancellation as AggregateException. The outcome is
                // read from Status below instead.
                workTask.Wait();
            }
            catch (AggregateException ae)
            {
                if (this._holdWorkException)
                {
                    this.WorkTaskException = ae;
                }
                // Returning true for every inner exception marks them all handled, so nothing is
                // rethrown. Fault callbacks still receive them through the continuation.
                ae.Handle((oe) => { return true; });
            }
        
            switch (workTask.Status)
            {
                case TaskStatus.Canceled:
                    // Only the matching continuation is waited on; waiting on one that was
                    // cancelled would throw.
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
                // Once Wait has returned or thrown, the task is in one of the three final states,
                // so this branch is not reached by those.
                default:
                    throw new ArgumentOutOfRangeException("Impossible status!");
            }
            return workTask.Status;
        }

        public Exception WorkTaskException { get; private set; }

        /// <summary>
        /// After Dispose the field is null, so this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel(); 
            }
        }

        /// <summary>
        /// Clearing the field keeps repeated Dispose calls and a later Cancel away from a disposed
        /// source; a RunTask after this hands null to getTaskFunc.
        /// </summary>
        public virtual void Dispose()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Throws ApplicationException if no RunTask has started. The continuation runs on the
        /// context current at this call, which can differ from the one captured at construction.
        /// </summary>
        public Task ContinueRunningTask(Action<Task> act)
        {
            if (this.RunningTask == null)
            {
                throw new ApplicationException("Задача не запущена!");
            }
            return this.RunningTask.ContinueWith(act, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }



        /// <summary>
        /// Calls beginMethod at once, with a null state object; the returned task completes when
        /// the APM callback runs endMethod. An exception thrown by beginMethod itself comes
        /// straight out of this call.
        /// </summary>
        public static Task FromApm(Func<AsyncCallback, object, IAsyncResult> beginMethod, Action<IAsyncResult> endMethod)
        {
            var tcs = new TaskCompletionSource<object>();
            beginMethod(Callback(endMethod, tcs), null);
            return tcs.Task;
       }
    }
}
