/*
 * Adds Update to the create and delete service. _updRep is the same repository object passed to
 * the base, typed so that Update is available.
 */
namespace NORNERIO.Data
{
	public class ServiceCrOneUpdOneDelMany<T> : ServiceCrOneDelMany<T> , IRepositoryCrOneUpdOneDelMany<T>
		where T : class
	{
		protected readonly IRepositoryCrOneUpdOneDelMany<T> _updRep;
		
		public ServiceCrOneUpdOneDelMany(IRepositoryCrOneUpdOneDelMany<T> repository, IUnitOfWorkFactory uowFactory) : base(repository, uowFactory)
		{
			_updRep = repository;
		}

		public void Update(T item)
		{
			_updRep.Update(item);
		}
	}
}
