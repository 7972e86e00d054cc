/*
 * Disposable unit of work. Commit persists pending changes and reports success as a bool.
 */
namespace NORNERIO.Data
{
	public interface IUnitOfWork : System.IDisposable
	{
		bool Commit();
	}
}
