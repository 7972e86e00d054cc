/*
 * Finds the deepest existing directory along a path under a root. Starting at RootDir, it appends
 * each given segment while the combined directory exists and stops at the first missing one. For
 * example, with root R and segments a, b, where R\a exists but R\a\b does not, the result is R\a.
 */
using System.IO;

namespace NORNERIO.IO
{
    public class DirExistsChecker
    {

        public DirExistsChecker(string rootDir)
        {
            RootDir = rootDir;
        }

        public string GetExistedJoinedDir(params string[] paths)
        {
            // A missing root gives the system temp folder rather than the root itself.
            if(!Directory.Exists(RootDir))
            {
                return Path.GetTempPath();
            }
            string path = RootDir;
            foreach(string subPath in paths)
            {
                if(Directory.Exists(Path.Combine(path, subPath)))
                {
                    path = Path.Combine(path, subPath);

                }else
                {
                    break;
                }
            }

            return path;
        }

        public string RootDir { get; private set; }

    }
}
