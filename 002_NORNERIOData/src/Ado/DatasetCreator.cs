/*
 * Builds empty tables from a DataSetConfig and adds them to a given DataSet, one table per
 * DataTableConfig.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NORNERIO.Utility.PropertyNameExtensions;

namespace NORNERIO.Data.Ado
{
	public class DatasetCreator : IDatasetCreator
	{
		DataSetConfig _dsConfig;
		
		public DatasetCreator (DataSetConfig dsConfig)
		{
			_dsConfig = dsConfig;
			
		}
		
		public void CreateDatasetStructure (DataSet ds)
		{
			foreach (DataTableConfig dtConfig in _dsConfig.TableConfigs)
				ds.Tables.Add(CreateDataTableByConfig(dtConfig));
		}
		
		DataTable CreateDataTableByConfig(DataTableConfig dtConfig)
		{
			var dt = new DataTable(dtConfig.TableName);
			var pkColumns = new List<DataColumn>();
			foreach(var func in dtConfig.Funcs)
			{
				// PropertyNameType yields a tuple: Item1 is the column name and Item2 the column
				// type. A repeated name makes Columns.Add throw.
				var tupleProp = this.PropertyNameType(func);
				var dc = dt.Columns.Add(tupleProp.Item1, tupleProp.Item2);
				// Key columns follow the order of Funcs, not of PrimaryKeyColsNames. Names that
				// match no column are ignored.
				if (dtConfig.PrimaryKeyColsNames.Contains(tupleProp.Item1))
					pkColumns.Add(dc);
			}
			
			if (dtConfig.AutoIncrCol != null)
			{
				// ColName must match a column added above; otherwise the indexer returns null and
				// this line throws.
				dt.Columns[dtConfig.AutoIncrCol.ColName].AutoIncrement = true;
				dt.Columns[dtConfig.AutoIncrCol.ColName].AutoIncrementStep = dtConfig.AutoIncrCol.AutoIncrementStep;
				dt.Columns[dtConfig.AutoIncrCol.ColName].AutoIncrementSeed = dtConfig.AutoIncrCol.AutoIncrementSeed;
			}
			
			// PrimaryKey is set only when at least one column matched a key name.
			if (pkColumns.Count > 0)
				dt.PrimaryKey = pkColumns.ToArray();
			
			return dt;
		}
	}
}
