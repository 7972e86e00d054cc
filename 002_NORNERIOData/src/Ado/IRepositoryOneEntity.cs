/*
 * Contract for reading one entity by its key and saving one entity.
 */
namespace NORNERIO.Data.Ado
{
	public interface IRepositoryOneEntity<TEntity, in TKey> where TEntity : class
	{
		TEntity Get(TKey id);
		void Save(TEntity entity);
	}
}
