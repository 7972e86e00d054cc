/*
 * Service that forwards reads, single adds and multi-deletes to its repository. Persisting is left
 * to the SaveChanges method inherited from ServiceBase.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public class ServiceCrOneDelMany<T> : ServiceBase<T>, IServiceCrOneDelMany<T>
		where T : class
	{
		protected readonly IRepositoryCrOneDelMany<T> _repository;
		
		public ServiceCrOneDelMany(IRepositoryCrOneDelMany<T> repository, IUnitOfWorkFactory uowFactory) : base(uowFactory)
		{
			_repository = repository;
		}
		
		public override IEnumerable<T> GetAll()
		{
				return _repository.GetAll();
		}
		
		public void Add(T item)
		{
			_repository.Add(item);
		}

		public void Delete(IEnumerable<T> items)
		{
			_repository.Delete(items);
		}
	}
}
