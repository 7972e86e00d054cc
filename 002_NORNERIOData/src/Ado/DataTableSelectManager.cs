/*
 * Marks rows of one DataTable as selected through a boolean column named SelColKey, and counts
 * them. Rows in the Deleted or Detached state are skipped when the flag is read or written.
 */
using System.Data;
using System.Linq;
using NORNERIO.Utility;

namespace NORNERIO.Data.Ado
{
	public class DataTableSelectManager : ISelectManager
	{
		private readonly DataTable _dtSource;
		
		public DataTableSelectManager (DataTable dtSource, string selColKey)
		{
			_dtSource = dtSource;
			SelColKey = selColKey;
		}
		
		public string SelColKey { get; private set; }
		
		public void SelectAll()
		{
			// The rows are copied to a list before the loop. Setting the flag turns an Unchanged
			// row into a Modified one.
			var expr = _dtSource.Rows
								.Cast<DataRow>()
					  			.Where(dr => dr.RowState != DataRowState.Deleted
									&& dr.RowState != DataRowState.Detached);
    
			foreach(var item in expr.ToList())
					item[SelColKey] = true;
		}
		
		public void UnSelectAll()
		{
			// Field<bool> throws on DBNull, so every live row needs a value in SelColKey.
			var expr = _dtSource.Rows
								.Cast<DataRow>()
					  			.Where(dr => dr.RowState != DataRowState.Deleted
								&& dr.RowState != DataRowState.Detached
								&& dr.Field<bool>(SelColKey));
								
			foreach(var item in expr.ToList())
					item[SelColKey] = false;
		}
			
		
		/// <summary>
		/// Counts every row, deleted ones included. With five rows, one of them Deleted, this
		/// returns 5 while SelectAll sets only 4.
		/// </summary>
		public int GetAllCount()
		{
			return _dtSource.Rows.Count;
		}
	
		public int GetSelectedCount()
		{
			// Deleted and detached rows are skipped, since reading a deleted row's field throws.
			return _dtSource.Rows
								.Cast<DataRow>()
					  			.Where(dr => dr.RowState != DataRowState.Deleted
									&& dr.RowState != DataRowState.Detached
									&& dr.Field<bool>(SelColKey))
								.Count();
		}
	}
}
