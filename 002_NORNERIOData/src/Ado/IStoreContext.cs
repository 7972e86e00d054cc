/*
 * Persists a store. UnitOfWork treats a result above -1 as success and otherwise reads Error.
 */
using System;

namespace NORNERIO.Data.Ado
{
	public interface IStoreContext
	{
		int SaveStore();
		Exception Error { get; }
	}
}
