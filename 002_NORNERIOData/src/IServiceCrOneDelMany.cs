namespace NORNERIO.Data
{
	/// <summary>
	/// A service that adds one item and deletes many.
	/// </summary>
	public interface IServiceCrOneDelMany<T> : IServiceBase<T>, IRepositoryCrOneDelMany<T> where T : class
	{
	}
}
