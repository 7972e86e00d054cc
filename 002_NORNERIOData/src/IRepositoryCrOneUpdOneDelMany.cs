/*
 * Extends the add and multi-delete repository with updating one item.
 */
namespace NORNERIO.Data
{
	public interface IRepositoryCrOneUpdOneDelMany<T> : IRepositoryCrOneDelMany<T> where T: class
	{
		void Update(T item);
	}
}
