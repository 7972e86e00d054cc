/*
 * Maps file names to paths inside one fixed folder and creates that folder on demand.
 * GetFullFilePath only combines paths; it neither checks nor creates anything.
 */
using System.IO;
using NORNERIO.IO;

namespace NORNERIO.IO
{ 
    public class FolderProviderBase: IFolderProvider
    {
        private string _folderPath;
        public FolderProviderBase(string folderPath)
        {
            _folderPath = folderPath;
        }

        public void EnsureFolderExists()
        {
            if (!Directory.Exists(_folderPath))
            {               
                Directory.CreateDirectory(_folderPath);
            }
        }

        public string GetFullFilePath(string fileName)
        {
            return Path.Combine(_folderPath, fileName);
        }        
    }
}
