/*
 * Keeps the names needed for a DataRelation and builds a new relation on each CreateRelation call.
 * The column name arrays are stored as given, not copied.
 */
using System.Data;

namespace NORNERIO.Data.Ado
{
	public class DataRelationConfig
	{
		private string _relationName;
		private string _parentTableName;
		private string _childTableName;
		private string[] _parentColumnNames;
		private string[] _childColumnNames;
		
		public DataRelationConfig (string relationName,
		             string parentTableName,
		             string childTableName,
		             string[] parentColumnNames,
		             string[] childColumnNames)
		{
			_relationName = relationName;
			_parentTableName = parentTableName;
			_childTableName = childTableName;
			_parentColumnNames = parentColumnNames;
			_childColumnNames = childColumnNames;
		}
		
		public DataRelation CreateRelation()
		{
			// The final false creates no UniqueConstraint or ForeignKeyConstraint, so rows are
			// linked only for navigation and keys are not enforced. Tables are given by name, so
			// they are resolved when the relation is added to a DataSet.
			return new DataRelation(_relationName,
			                        _parentTableName,
			                        _childTableName,
			                        _parentColumnNames,
			                        _childColumnNames,
			                        false
			);
		}
	}
}
