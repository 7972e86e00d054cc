/*
 * Fills a given DataSet with its tables. DatasetProviderFromFile calls it when no file exists.
 */
using System.Data;

namespace NORNERIO.Data.Ado
{
	public interface IDatasetCreator
	{
		void CreateDatasetStructure (DataSet ds);
	}
}
