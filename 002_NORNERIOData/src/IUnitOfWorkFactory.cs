/*
 * Creates a unit of work. ServiceBase calls it once per SaveChanges.
 */
namespace NORNERIO.Data
{
	public interface IUnitOfWorkFactory 
	{
		IUnitOfWork Create();
	}
}
