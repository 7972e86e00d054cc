/*
 * Strips a template folder prefix from a path to give a relative path; an empty path or an empty
 * folder returns the path unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NORNERIO.IO
{
    public class PathExt
    {
        public PathExt(string shablonFolder)
        {
            ShablonFolder = shablonFolder;
        }

        public string ShablonFolder { get; set; }

        public string SubstractShablon(string path)
        {
            if (path.Equals(string.Empty))
                return path;

            if (ShablonFolder.Equals(string.Empty))
                return path;

            // Removes as many leading characters as ShablonFolder has, without checking that path
            // starts with it, and then one separator. Example: folder C:\t and path C:\t\a.sql
            // give a.sql. A path shorter than the folder makes Remove throw
            // ArgumentOutOfRangeException.
            path = path.Remove(0, ShablonFolder.Length);
            if (path.StartsWith(Path.DirectorySeparatorChar.ToString()))
                path = path.Remove(0, 1);

            return path;
        }

        public static string SubstractShablon(string path, string shablonFolder)
        {
            return new PathExt(shablonFolder).SubstractShablon(path);
        }
    }
}
