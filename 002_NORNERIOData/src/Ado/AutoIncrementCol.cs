/*
 * Holds the column name, step and seed that DatasetCreator applies to an auto-increment column.
 */
namespace NORNERIO.Data.Ado
{
	public class AutoIncrementCol
	{
		public string ColName { get; set;}
		public long AutoIncrementStep { get; set; }
		public long AutoIncrementSeed { get; set; }
	}
}
