/*
 * Hands out units of work that each save the same shared DataSet to the provider's file path,
 * which is read again at each Create.
 */
using System.Data;

namespace NORNERIO.Data.Ado
{
	public class UnitOfWorkFactory : IUnitOfWorkFactory
	{
		private readonly DataSet _store;
		private readonly DatasetProviderFromFile _provider;
		
		public UnitOfWorkFactory(DataSet store, DatasetProviderFromFile provider)
		{
			_store = store;
			_provider = provider;
		}
		
		public IUnitOfWork Create()
		{
			return new UnitOfWork(new DSetXmlFileStoreContext(_provider.FullFileName, _store));
		}
	}
}
