/*
 * Creates base units of work over one shared context holder. Commit on these throws, so saving
 * goes through UnitOfWorkFactorySaver.
 */
namespace NORNERIO.Data
{
	public class UnitOfWorkFactory<T> : IUnitOfWorkFactory where T : class
	{
		protected IContextHolder<T> _context;
		
		public UnitOfWorkFactory(IContextHolder<T> context)
		{
			_context = context;
		}
		
		public virtual IUnitOfWork Create()
		{
			return new UnitOfWork<T>(_context);
		}
	}
}
