/*
 * Adds a repository with create, update and multi-delete to the base data access factory.
 */
namespace NORNERIO.Data
{
	public interface IDataAccessCrOneUpdOneDelManyFactory<T> : IDataAccessFactoryBase<T> where T : class
	{
		IRepositoryCrOneUpdOneDelMany<T> GetRepository();
	}
}
