/*
 * Lists the table configurations that DatasetCreator turns into tables, in list order. Subclasses
 * fill the list.
 */
using System.Collections.Generic;

namespace NORNERIO.Data.Ado
{
	public class DataSetConfig
	{
		public List<DataTableConfig> TableConfigs { get; protected set; }
	}
}
