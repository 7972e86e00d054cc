/*
 * Base entity carrying an ObjectState, which RepositoryCrOneUpdOneDelMany sets on add, update and
 * delete. The state starts as Unchanged.
 */
namespace NORNERIO.Data
{
	public class Entity : IObjectState
	{
		public ObjectState ObjectState { get; set;}
	}
}
