/*
 * Base unit of work that holds a context holder. Commit throws NotImplementedException here, and
 * UnitOfWorkContextSaver overrides it.
 */
using System;

namespace NORNERIO.Data
{
	public class UnitOfWork<T> : IUnitOfWork where T : class
	{
		protected IContextHolder<T> _context;
		
		public UnitOfWork(IContextHolder<T> context)
		{
			_context = context;
		}
		
		public virtual bool Commit()
		{
			throw new NotImplementedException();
		}
		
		public virtual void Dispose()
		{
		}
	}
}
