/*
 * Describes one table for DatasetCreator: one lambda per column, the primary key column names, an
 * optional auto-increment column and the table name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNERIO.Data.Ado
{
	public abstract class DataTableConfig
	{
		public DataTableConfig()
		{
			Funcs = new List<Expression<Func<object>>>();
			PrimaryKeyColsNames = new List<string>();
		}
		
		/// <summary>
		/// Each lambda yields one column, whose name and type come from PropertyNameType. Columns
		/// are added in list order.
		/// </summary>
		public List<Expression<Func<object>>> Funcs { get; protected set; }
		
		public List<string> PrimaryKeyColsNames { get; protected set; }
		
		public AutoIncrementCol AutoIncrCol { get; protected set; }
		
		public string TableName { get; protected set; }
	}
}
