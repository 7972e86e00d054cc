/*
 * Commits by handing the shared context holder to an IContextSaver and returning the saver's
 * result.
 */
namespace NORNERIO.Data
{
	public class UnitOfWorkContextSaver<T> : UnitOfWork<T> where T : class
	{
		private readonly IContextSaver<T> _contextSaver;
		
		public UnitOfWorkContextSaver(IContextHolder<T> context, IContextSaver<T> contextSaver) : base(context)
		{
			_contextSaver = contextSaver;
		}
		
		public override bool Commit()
		{
			return _contextSaver.SaveChanges(_context);
		}
	}
}
