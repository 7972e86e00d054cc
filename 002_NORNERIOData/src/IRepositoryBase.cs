/*
 * Read-only repository root that returns every item; the other repository and service interfaces
 * extend it.
 */
using System.Collections.Generic;

namespace NORNERIO.Data
{
	public interface IRepositoryBase<T> where T: class
	{
		IEnumerable<T> GetAll();
	}
}
