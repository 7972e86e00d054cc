/*
 * Copies a file to a destination only after checking for an existing file there. With no file
 * present, it passes the copy straight to the wrapped copier. With a file present, it refuses
 * unless overwrite is true and the exists checker's confirmation function returns true. Each
 * refusal or copy failure returns false with the reason in Error: a new exception for a refusal,
 * the inner copier's Error for a failed copy.
 */
using NORNERIO.IO;
using System;
using System.IO;

namespace NORNERIO.IO
{
    public class DestFileExistsCheckCopier : IFileCopier
    {
        private readonly IFileCopier _fileCopier;
        private readonly IFileExistsChecker _fileExistsChecker;

        public DestFileExistsCheckCopier(IFileCopier fileCopier, IFileExistsChecker fileExistsChecker)
        {
            _fileCopier = fileCopier;
            _fileExistsChecker = fileExistsChecker;
        }

        public bool Copy(string destFileName, bool overwrite)
        {
            if (File.Exists(destFileName))
            {
                if (overwrite)
                {
                    // The confirmation function is fetched for this path on every call and run at
                    // once, so the user or rule behind it is consulted only when a file exists and
                    // overwrite is set.
                    Func<bool> continueFunc = _fileExistsChecker.GetCanContinueIfExistsFunc(destFileName);
                    if (continueFunc())
                    {
                        return CopyByCopier(destFileName, overwrite);
                    }else
                    {
                        this.Error = new Exception(string.Format("Перезапись существующего файла по пути {0} не подтверждена.", destFileName));
                        return false;
                    }
                    
                }else
                {
                    this.Error = new Exception(string.Format("Файл  {0} уже существует!", destFileName));
                    return false;
                }
            }else
            {
                return CopyByCopier(destFileName, overwrite);
            }            
        }

        private bool CopyByCopier(string destFileName, bool overwrite)
        {
            bool result =  _fileCopier.Copy(destFileName, overwrite);  

            // Error is written only on failure, so after a successful copy it still holds the
            // previous failure, if any.
            if(!result)
                this.Error = _fileCopier.Error;

            return result;
        }

        public Exception Error { get; private set; }
    }
}
