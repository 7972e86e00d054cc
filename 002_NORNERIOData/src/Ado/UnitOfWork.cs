/*
 * Commits by saving the store context once. Commit returns true or throws, and never returns
 * false.
 */
using System;

namespace NORNERIO.Data.Ado
{
	public class UnitOfWork : IUnitOfWork
	{
		IStoreContext _storeContext;
		
		public UnitOfWork (IStoreContext storeContext)
		{
			 _storeContext = storeContext;
		}
		
		public bool Commit()
		{
			// A failed save is rethrown as an Exception that carries the store's message and has
			// the original exception as its inner exception.
			if (_storeContext.SaveStore() > -1)
				return true;
			else
				throw new Exception (_storeContext.Error.Message, _storeContext.Error);
		}
		
		public virtual void Dispose()
		{
		}
	}
}
