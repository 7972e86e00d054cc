/*
 * Exposes a file whose path and creation both come from a file creator. EnsureFileExists calls the
 * creator only when nothing exists at that path, so an existing file is left untouched.
 */
using System.IO;
using NORNERIO.IO;

namespace NORNERIO.IO
{ 
    public class FileProviderBase: IFileProvider
    {
        private IFileCreatorBase _fileCreator;
        public FileProviderBase(IFileCreatorBase fileCreator)
        {
            _fileCreator = fileCreator;
        }

        public void EnsureFileExists()
        {
            if (!File.Exists(this.GetFullFileName()))
            {               
                _fileCreator.CreateFile();
            }
        }

        public string GetFullFileName()
        {
            return _fileCreator.GetFullFilePath();
        }
    }
}
