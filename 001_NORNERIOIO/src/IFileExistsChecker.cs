/*
 * Given a file name, supplies a callback deciding whether to continue if it exists.
 */
using System;

namespace NORNERIO.IO
{
    public interface IFileExistsChecker
    {
        Func<bool> GetCanContinueIfExistsFunc(string fileName);
    }
}
