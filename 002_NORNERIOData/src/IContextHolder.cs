using System.Collections.Generic;

namespace NORNERIO.Data
{
	//Для сохранения изменений получае список из лямбда-запроса
	//Потом делаем над ним запрашиваемые изменения
	//Сохраняем эти изменения в контекст
	public interface IContextHolder<T> where T : class
	{
		void Add(T item);
		IEnumerable<T> GetAll();
		
		/// <summary>
		/// The Store getter may load data as a side effect.
		/// </summary>
		IEnumerable<T> Store { get; }
		void ResetStore();
	}
}
