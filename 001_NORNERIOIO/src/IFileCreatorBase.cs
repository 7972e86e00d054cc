/*
 * Creates one file and reports its full path.
 */
namespace NORNERIO.IO
{
    public interface IFileCreatorBase
    {
        void CreateFile();

        string GetFullFilePath();
    }
}
