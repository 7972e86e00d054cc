/*
 * Base service whose SaveChanges creates a new unit of work, commits it and disposes it. Commit's
 * result is ignored, but its exceptions propagate.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public abstract class ServiceBase<T> : IServiceBase<T> where T : class
	{
		private readonly IUnitOfWorkFactory _uowFactory;
		
		public abstract IEnumerable<T> GetAll();
		
		public ServiceBase(IUnitOfWorkFactory uowFactory)
		{
			_uowFactory = uowFactory;
		}

		public void SaveChanges()
		{
			using (IUnitOfWork uow = _uowFactory.Create())
			{
				uow.Commit();
			}
		}
	}
}
