/*
 * Repository read access plus SaveChanges, which ServiceBase commits through a unit of work.
 */
namespace NORNERIO.Data
{
	public interface IServiceBase<T> : IRepositoryBase<T> where T : class
	{
		void SaveChanges();
	}
}
