/*
 * Adds updating and bulk deleting to a context holder's add and read operations.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public interface IContextHolderUpdDel<T> :  IContextHolder<T>
		where T : class
	{
		void Update(T item);
		void Delete(IEnumerable<T> items);
	}
}
