/*
 * Persists a context holder's data. UnitOfWorkContextSaver returns its result from Commit.
 */
namespace NORNERIO.Data
{
	public interface IContextSaver<T> where T: class
	{
		bool SaveChanges (IContextHolder<T> contextHolder);
	}
}
