/*
 * Contract for requesting cancellation and polling whether it was requested.
 */
namespace NORNERIO.Utility.Threading
{
    public interface ICancelAsync
    {
        void Cancel();
        bool IsCancellationRequested();
    }
}
