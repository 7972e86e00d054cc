using System.Collections.Generic;
using System.Linq;

namespace NORNERIO.Data
{
	//Контекст хранит данные получаемые из лямбда-запроса.	
	//Для навигационных свойств такой контекст не подходит, т.к. данные загружаются в объект, 
	//но обновлялябтся (жёстко) только содержимое объекта, а не его навигационные свойства.
	public class ListContextHolder<T> : IContextHolder<T> where T : class
	{
		protected List<T> _store;
		private IQueryProvider<T> _provider;
		
		public ListContextHolder(IQueryProvider<T> provider)
		{
			_provider = provider;
		}
			
		/// <summary>
		/// Reading Store loads the data first when nothing is cached, so the added item goes into a
		/// loaded list.
		/// </summary>
		public void Add (T item)
		{
			((List<T>)Store).Add(item);
		}
		
		public IEnumerable<T> GetAll()
		{
			// Always reloads, dropping any items added but not yet saved.
			_store = _provider.GetAll().ToList();
			return Store;
		}
		
		public void ResetStore()
		{
			// The next read of Store reloads from the provider.
			_store = null;
		}
		
		public IEnumerable<T> Store 
		{ 
			get { return _store ?? (_store = _provider.GetAll().ToList()); } 
		}
	}
}
