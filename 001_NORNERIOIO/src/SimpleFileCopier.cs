/*
 * Copies one fixed source file to a given destination. Any exception from File.Copy becomes a
 * false result, with the exception kept in Error. A later successful copy does not reset Error.
 */
using NORNERIO.IO;
using System;
using System.IO;

namespace NORNERIO.IO
{
    public class SimpleFileCopier: IFileCopier
    {
        private readonly string _sourceFileName;

        public SimpleFileCopier(string sourceFileName)
        {
            _sourceFileName = sourceFileName;
        }

        public bool Copy(string destFileName, bool overwrite)
        {
            try
            {
                File.Copy(_sourceFileName, destFileName, overwrite);
                return true;
            }
            catch(Exception ex)
            {
                this.Error = ex;
                return false;
            }
        }

        public Exception Error { get; private set; }
    }
}
