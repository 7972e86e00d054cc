/*
 * Writes values into DataRow columns, taking each column name from a lambda and each value from
 * invoking that lambda.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using NORNERIO.Utility.PropertyNameExtensions;

namespace NORNERIO.Data.Ado
{
	public class DataRowMapper
	{
		public void SetColumnsData(DataRow dr, 
			params Expression<Func<object>>[] funcs
			)
		{
			foreach(Expression<Func<object>> func in funcs)
				SetColumnsData(dr, func);
		}
		
		public void SetColumnsData(DataRow dr, 
			Expression<Func<object>> func
			)
		{
			// PropertyName supplies the column name, and the expression is compiled again on every
			// call before it is invoked.
			dr[dr.PropertyName(func)] = func.Compile()();
		}
		
		public void SetColumnsData(
			DataRow dr, 
			Expression<Func<string, object>> func)
		{
			// The column name is the lambda's parameter name, so Price => 10 writes 10 to column
			// Price. The lambda is invoked with null.
			dr[func.Parameters[0].Name] = func.Compile()(null);
		}
	}
}
