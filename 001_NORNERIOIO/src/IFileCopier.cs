/*
 * Copies to a destination path, returning success and exposing an Error exception.
 */
using System;

namespace NORNERIO.IO
{
    public interface IFileCopier
    {
        bool Copy(string destFileName, bool overwrite);
        Exception Error { get; }
    }
}
