/*
 * Repository that adds one item at a time and deletes several at once.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public interface IRepositoryCrOneDelMany<T> : IRepositoryBase<T> where T: class
	{
		void Add(T item);
		void Delete(IEnumerable<T> items);
	}
}
