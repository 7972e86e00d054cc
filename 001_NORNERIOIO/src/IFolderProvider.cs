/*
 * Ensures a folder exists and maps a file name to a full path.
 */
namespace NORNERIO.IO
{
    public interface IFolderProvider
    {
        void EnsureFolderExists();
        string GetFullFilePath(string fileName);
    }
}
