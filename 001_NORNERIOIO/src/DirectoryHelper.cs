/*
 * Static directory helpers: forced recursive deletion, delete-or-create steps gated by a
 * confirmation callback, and picking one file from a directory with a pluggable filter.
 * GetFilePathByFilter lists the files matching a pattern, lets a filter function choose one and
 * reports through DirHelperResult whether the directory or a file was missing.
 * FilesToFileFilterExceptor builds on it: it picks a file, adds it to its FilesExcept list and
 * picks again. With LastWriteTimeFilesFilter, excluding n picks therefore returns the (n+1)th
 * newest file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NORNERIO.IO
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Удаляет директорию с подкаталогами и файлами, 
        /// даже в случае, если у файлов установлены аттрибуты Read Only. 
        /// </summary>
        public static void ForceDeleteDirectory(string path)
        {
            // Attributes are reset to Normal first because File.Delete fails on read-only files.
            // Subdirectories are then emptied recursively, so the directory itself can be deleted
            // non-recursively.
            string[] files = Directory.GetFiles(path);
            string[] dirs = Directory.GetDirectories(path);
            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            foreach (string dir in dirs)
            {
                ForceDeleteDirectory(dir);
            }
            // An IOException from the final delete is swallowed, so the method can return while
            // the directory still exists. CanForceDeleteDirectoryAlreadyExists checks
            // Directory.Exists afterwards for that reason.
            try
            {
                DirectoryInfo dirinf = new DirectoryInfo(path);
                dirinf.Attributes &= ~ FileAttributes.ReadOnly;
                Directory.Delete(path, false);
            }catch(IOException)
            {
            }
        }

        /// <summary>
        /// Проверяет существует-ли директория. Если существует, предлагается возможность перезаписи.
        /// </summary>
        /// <returns>true - операция успешна, false- операция неуспешна</returns>
        public static bool CanForceDeleteDirectoryAlreadyExists(string path, Func<bool> canContinue)
        {
            // Returns true when there is nothing to delete and false when the callback declines.
            // Otherwise it returns whether the directory is really gone after the forced delete.
            // The callback runs only when the directory exists.
            if(Directory.Exists(path))
            {
                if (canContinue())
                {
                    DirectoryHelper.ForceDeleteDirectory(path);
                    return !Directory.Exists(path);
                }else
                {
                    return false;
                }
                
            }else
            {
                return true;
            }
        }

        /// <summary>
        /// An existing directory counts as success without calling canContinue; a missing one is
        /// created only if the callback agrees.
        /// </summary>
        public static bool CanCreateDirectory(string path, Func<bool> canContinue)
        {
            if (!Directory.Exists(path))
            {
                if (canContinue())
                {
                    Directory.CreateDirectory(path);
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return true;
            }
        }

        public static void ForceDeleteDirectoryIfAlreadyExists(string path)
        {
            if (Directory.Exists(path))
            {
                DirectoryHelper.ForceDeleteDirectory(path);
            }
        }

        /// <summary>
        /// The directory exists afterwards; it is empty unless the forced delete swallowed an
        /// IOException.
        /// </summary>
        public static void RecreateDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                DirectoryHelper.ForceDeleteDirectory(path);
                Directory.CreateDirectory(path);
            }else
            {
                Directory.CreateDirectory(path);
            }
        }

        public static void EnsureDirectoryExists(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }


        /// <summary>
        /// Returns (path, Success) when the filter picks a file, (null, DirNotFound) when dirPath
        /// does not exist and (null, FilesNotFound) when the filter returns null. The filter sees
        /// only the files in the top directory that match searchPattern.
        /// </summary>
        public static Tuple<string, DirHelperResult> GetFilePathByFilter(string dirPath, string searchPattern,
            Func<IEnumerable<FileInfo>, FileInfo> filter)
        {
            Tuple<bool, DirectoryInfo> result = GetExistedDirInfo(dirPath);
            if(!result.Item1)
            {
                return new Tuple<string, DirHelperResult>(null, DirHelperResult.DirNotFound);
            }

            FileInfo fi = filter(result.Item2.GetFiles(searchPattern));

            if (fi != null)
            {
                return new Tuple<string, DirHelperResult>(fi.FullName, DirHelperResult.Success);
            }else
            {
                return new Tuple<string, DirHelperResult>(null, DirHelperResult.FilesNotFound);
            }
        }

        public static Tuple<string, DirHelperResult> GetFilePathByFilter(string dirPath, string searchPattern, IFilesToFileFilter filter)
        {
            return GetFilePathByFilter(dirPath, searchPattern, filter.GetFilterFunc());
        }

        /// <summary>
        /// One pick is excluded before the final one, so with LastWriteTimeFilesFilter this gives
        /// the second newest file not already in the filter's FilesExcept. Returns null when
        /// checkDir rejects a lookup status.
        /// </summary>
        public static string GetNextToLastFile(string dirPath, string searchPattern,
            Func<DirHelperResult, bool> checkDir, FilesToFileFilterExceptor filter)
        {
            return filter.GetFileAfterExceptOthers(dirPath, searchPattern, checkDir, 1);
        }

        public static Tuple<bool, DirectoryInfo> GetExistedDirInfo(string dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                return new Tuple<bool, DirectoryInfo>(false, null);
            }

            return new Tuple<bool, DirectoryInfo>(true, new DirectoryInfo(dirPath));
        }

        public enum DirHelperResult: short
        {
            Success,
            DirNotFound,
            FilesNotFound,
        }

        /// <summary>
        /// Drops excluded full paths, orders the rest by LastWriteTime ascending and takes the last
        /// one, the newest; it gives null when nothing remains.
        /// </summary>
        public class LastWriteTimeFilesFilter : FilesToFileFilterExceptor, IFilesToFileFilter
        {
            public override Func<IEnumerable<FileInfo>, FileInfo> GetFilterFunc()
            {
                return (ifi => ifi.Where(fin => !FilesExcept.Contains(fin.FullName))
                    .OrderBy(fi =>fi.LastWriteTime).LastOrDefault());
            }
        }

        public interface IFilesToFileFilter
        {
            Func<IEnumerable<FileInfo>, FileInfo> GetFilterFunc();
        }

        public abstract class FilesToFileFilterExceptor : IFilesToFileFilter
        {
            public FilesToFileFilterExceptor()
            {
                FilesExcept = new List<string>();
            }
            /// <summary>
            /// Full paths the filter must skip. GetFileAfterExceptOthers only ever adds to this
            /// list, so an instance that is reused keeps its earlier exclusions.
            /// </summary>
            public List<string> FilesExcept { get; private set; }

            /// <summary>
            /// Each step looks up a file with the current exclusions and returns null if checkDir
            /// rejects the status. While nFilestoExcept is above zero, it excludes that file and
            /// recurses with one less. Trace with n = 1 and files x (newest) and y: the first
            /// lookup gives x, x goes into FilesExcept, and the second lookup gives y, which is
            /// returned.
            /// </summary>
            public virtual string GetFileAfterExceptOthers(string dirPath, string searchPattern,
    Func<DirHelperResult, bool> checkDir, int nFilestoExcept)
            {
                Tuple<string, DirHelperResult> result = GetFilePathByFilter(dirPath, searchPattern, GetFilterFunc());
                if (!checkDir(result.Item2))
                    return null;

                if (nFilestoExcept == 0)
                    return result.Item1;

                FilesExcept.Add(result.Item1);

                return GetFileAfterExceptOthers(dirPath, searchPattern, checkDir, --nFilestoExcept);
            }

            public abstract Func<IEnumerable<FileInfo>, FileInfo> GetFilterFunc();
        }

        
    }
}
