/*
 * Adds, updates and deletes through a context holder and records each change in the entity's
 * ObjectState. Reads pass straight through to the holder.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public class RepositoryCrOneUpdOneDelMany<T> : IRepositoryCrOneUpdOneDelMany<T> where T : Entity
	{
		private IContextHolderUpdDel<T> _holder;
		
		public RepositoryCrOneUpdOneDelMany(IContextHolderUpdDel<T>  holder)
		{
			_holder = holder;
		}

		public void Add(T item)
		{
			// The state is set before the add, so the holder already stores the item as Added.
			item.ObjectState = ObjectState.Added;
			_holder.Add(item);
		}

		public void Delete(IEnumerable<T> items)
		{
			// States are set only once the holder has accepted the items.
			_holder.Delete(items);
			
			foreach(T item in items)
				item.ObjectState = ObjectState.Deleted;
		}

		public IEnumerable<T> GetAll()
		{
			return _holder.GetAll();
		}

		public void Update(T item)
		{
			// Modified is set only after the holder finds the item, so a failed lookup leaves the
			// state unchanged.
			_holder.Update(item);
			item.ObjectState = ObjectState.Modified;
		}
	}
}
