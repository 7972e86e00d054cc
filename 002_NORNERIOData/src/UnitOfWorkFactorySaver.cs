/*
 * Creates units of work that save through the given saver. Every unit shares the same context
 * holder and saver.
 */
namespace NORNERIO.Data
{
	public class UnitOfWorkFactorySaver<T> : UnitOfWorkFactory<T> where T : class
	{
		private readonly IContextSaver<T> _saver;
		
		public UnitOfWorkFactorySaver(IContextHolder<T> context, IContextSaver<T> saver) : base(context)
		{
			_saver = saver;
		}
		
		public override IUnitOfWork Create()
		{
			return new UnitOfWorkContextSaver<T>(_context, _saver);
		}
	}
}
