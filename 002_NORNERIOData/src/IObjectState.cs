/*
 * Tracks an entity's change state. The enum's default value, 0, is Unchanged.
 */
namespace NORNERIO.Data
{
	internal interface IObjectState
	{
		ObjectState ObjectState { get; set; }
	}

	public enum ObjectState
	{
		Unchanged=0, Added, Modified, Deleted
	}
}
