/*
 * Tests TaskContinuationHelper, its generic form, the cancellation wrappers and the
 * completed-event args under a controlled SynchronizationContext. Each test gets a fresh instance,
 * whose constructor installs a context that counts posts and whose Dispose restores the previous
 * one. The Succeed, Except and Cancelled methods append to a locked list, so each test can check
 * which outcome callbacks ran, and in what order. One test pumps its own queue on a dedicated
 * thread to show that RunTask does not block the thread whose context must run the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NORNERIO.Utility.Threading;
using Xunit;

namespace NORNERIO.Tests
{
    public class ThreadingTests : IDisposable
    {
        /// <summary>
        /// Counts the callbacks posted to it, and runs them on the thread pool.
        /// </summary>
        class CountingContext : SynchronizationContext
        {
            public int Posts;
            public override void Post(SendOrPostCallback d, object state)
            {
                // Posts can arrive from pool threads, so the count is raised atomically before the
                // callback is handed to the base class.
                Interlocked.Increment(ref Posts);
                base.Post(d, state);
            }
        }

        readonly SynchronizationContext _old = SynchronizationContext.Current;
        readonly CountingContext _context = new CountingContext();
        readonly List<string> _calls = new List<string>();

        public ThreadingTests()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(_old);
        }

        void Succeed(int r) { lock (_calls) _calls.Add("ok " + r); }
        /// <summary>
        /// Single() makes the entry fail unless exactly one exception was reported.
        /// </summary>
        void Except(IEnumerable<Exception> ex) { lock (_calls) _calls.Add("error " + ex.Single().GetType().Name); }
        void Cancelled() { lock (_calls) _calls.Add("cancel"); }

        [Fact]
        public void EachOutcomeReachesOnlyItsCallbackOnTheContext()
        {
            var helper = new TaskContinuationHelper(new CancellationTokenSource(), true);
            // Continuing before any task has been run throws ApplicationException.
            Assert.IsType<ApplicationException>(Record.Exception(() => { helper.ContinueRunningTask(t => { }); }));

            helper.RunTask<int>((tf, cts) => tf.StartNew(() => 42), Succeed, Except, Cancelled);
            helper.RunningTask.Wait();
            helper.ContinueRunningTask(t => { lock (_calls) _calls.Add("continued"); }).Wait();
            // This RunTask overload receives only the CancellationTokenSource, while the one above
            // also receives a TaskFactory.
            helper.RunTask<int>(cts => Task.Factory.StartNew<int>(() => { throw new InvalidOperationException(); }), Succeed, Except, Cancelled);
            helper.RunningTask.Wait();
            // The fault is kept as the AggregateException from the work task, wrapping the thrown
            // exception.
            Assert.IsType<InvalidOperationException>(((AggregateException)helper.WorkTaskException).InnerException);
            helper.Cancel();
            helper.RunTask<int>(cts => Task.Run(() => 1, cts.Token), Succeed, Except, Cancelled);
            // After Cancel, the next run ends as cancelled, and RunningTask yields
            // TaskStatus.Canceled as its result.
            Assert.Equal(TaskStatus.Canceled, ((Task<object>)helper.RunningTask).Result);

            Assert.Equal(new[] { "ok 42", "continued", "error InvalidOperationException", "cancel" }, _calls);
            // Four posts to the context match the four entries recorded.
            Assert.Equal(4, _context.Posts);
            helper.Dispose();
            // Cancel after Dispose is expected not to throw.
            helper.Cancel();
        }

        /// <summary>
        /// Runs the callbacks posted to it only when its own thread pumps them, as a UI thread does.
        /// </summary>
        class PumpedContext : SynchronizationContext
        {
            readonly BlockingCollection<Action> _queue;
            public PumpedContext(BlockingCollection<Action> queue) { _queue = queue; }
            public override void Post(SendOrPostCallback d, object state)
            {
                // Only queues the callback, so nothing runs until the owning thread takes it from
                // the queue.
                _queue.Add(() => d(state));
            }
        }

        [Fact]
        public void RunTaskLeavesTheContextThreadFreeForTheCallback()
        {
            int callbackThread = 0;
            var thread = new Thread(() =>
            {
                var queue = new BlockingCollection<Action>();
                SynchronizationContext.SetSynchronizationContext(new PumpedContext(queue));
                var helper = new TaskContinuationHelper();
                // As under WPF, a later event handler on the same thread runs under a new context.
                SynchronizationContext.SetSynchronizationContext(new PumpedContext(queue));
                helper.RunTask<int>(cts => Task.Run(() => 1), r => callbackThread = Thread.CurrentThread.ManagedThreadId, null, null);
                Action callback;
                // Pumps until the running task completes. The 10 ms timeout lets the loop recheck
                // completion while the queue is empty. If RunTask blocked this thread, nothing
                // would be pumped and the Join below would time out.
                while (!helper.RunningTask.IsCompleted)
                    if (queue.TryTake(out callback, 10))
                        callback();
            }) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(10000));
            Assert.Equal(thread.ManagedThreadId, callbackThread);
        }

        [Fact]
        public void ApmCallIsWrappedInATask()
        {
            var ms = new MemoryStream(new byte[] { 1, 2, 3 });
            var buffer = new byte[3];
            int read = 0;
            // FromApm passes its own AsyncCallback and state to the begin call, then runs the end
            // delegate when the read completes.
            TaskContinuationHelper.FromApm((cb, st) => ms.BeginRead(buffer, 0, 3, cb, st), ar => read = ms.EndRead(ar)).Wait();
            Assert.Equal(3, read);

            // The stream is already at its end, so these reads return 0 bytes. They still
            // complete, and only the exception thrown by the end delegate decides the outcome.
            Task failed = TaskContinuationHelper.FromApm((cb, st) => ms.BeginRead(buffer, 0, 3, cb, st), ar => { ms.EndRead(ar); throw new IOException(); });
            Assert.IsType<IOException>(Assert.Throws<AggregateException>(() => failed.Wait()).InnerException);
            Task cancelled = TaskContinuationHelper.FromApm((cb, st) => ms.BeginRead(buffer, 0, 3, cb, st), ar => { ms.EndRead(ar); throw new OperationCanceledException(); });
            Assert.Throws<AggregateException>(() => cancelled.Wait());
            // An OperationCanceledException from the end delegate leaves the task cancelled rather
            // than faulted.
            Assert.True(cancelled.IsCanceled);
        }

        class Worker : TaskContinuationHelper<int>
        {
            public Worker(Action<int> s, Action<IEnumerable<Exception>> e, Action c) : base(s, e, c) { }

            public Task Run(ManualResetEventSlim started, WaitHandle until = null)
            {
                // Signals started, then blocks until the token is cancelled or until is set. A
                // missing until is replaced by an event that is never set, so only cancellation
                // ends that run. A cancelled token throws, and any other wake-up returns 0.
                RunTask((tf, cts) => tf.StartNew(() => { started.Set(); WaitHandle.WaitAny(new[] { cts.Token.WaitHandle, until ?? new ManualResetEvent(false) }); cts.Token.ThrowIfCancellationRequested(); return 0; }, cts.Token));
                return RunningTask;
            }
        }

        [Fact]
        public void GenericHelperRunsContinuationsAndCancels()
        {
            var worker = new Worker(Succeed, Except, Cancelled);
            // RunContinuations on an already completed task reports RanToCompletion and passes 7
            // to the success callback.
            Assert.Equal(TaskStatus.RanToCompletion, worker.RunContinuations(Task.FromResult(7)));
            var release = new ManualResetEvent(false);
            var first = new ManualResetEventSlim();
            Task firstRun = worker.Run(first, release);
            first.Wait();
            var started = new ManualResetEventSlim();
            Task running = worker.Run(started);
            started.Wait();
            // The second run starts while the first is still blocked. The expected "ok 0" shows
            // that the first run still finished with its result after release, rather than being
            // cancelled.
            release.Set();
            firstRun.Wait();
            worker.Cancel();
            running.Wait();
            Assert.Equal(new[] { "ok 7", "ok 0", "cancel" }, _calls);
        }

        [Fact]
        public void CancellersReportRequests()
        {
            var task = new CancelAsyncTask(new CancellationTokenSource());
            Assert.False(task.IsCancellationRequested());
            task.Cancel();
            // Once cancelled, IsCancellationRequested throws OperationCanceledException instead of
            // returning true.
            Assert.Throws<OperationCanceledException>(() => task.IsCancellationRequested());

            var bw = new BackgroundWorker { WorkerSupportsCancellation = true };
            var done = new ManualResetEventSlim();
            RunWorkerCompletedEventArgs completed = null;
            bw.DoWork += (s, e) =>
            {
                var canceller = new CancelAsyncBW(bw, e);
                // Spins until the wrapper sees the CancelAsync request made after RunWorkerAsync.
                while (!canceller.IsCancellationRequested())
                    Thread.Sleep(1);
                canceller.Cancel();
            };
            bw.RunWorkerCompleted += (s, e) => { completed = e; done.Set(); };
            bw.RunWorkerAsync();
            bw.CancelAsync();
            Assert.True(done.Wait(10000));
            // BackgroundWorker takes Cancelled from the DoWork args the canceller was given, so
            // true here means its Cancel marked them.
            Assert.True(completed.Cancelled);
        }

        [Fact]
        public void CompletedArgsBecomeAsyncCompletedArgs()
        {
            var error = new Exception();
            // The result 5 surfaces as UserState once the args are seen through the base
            // AsyncCompletedEventArgs.
            AsyncCompletedEventArgs e = new RunWorkerCompletedEventArgs<int>(5, error, true);
            Assert.Equal(5, e.UserState);
            Assert.Same(error, e.Error);
            Assert.True(e.Cancelled);
        }
    }
}
