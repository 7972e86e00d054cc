/*
 * Supplies a query provider for reading T and a factory for units of work.
 */
namespace NORNERIO.Data
{
	public interface IDataAccessFactoryBase<T> where T : class
	{
		IQueryProvider<T> GetQueryProvider();
		IUnitOfWorkFactory GetUnitOfWorkFactory();
	}
}
