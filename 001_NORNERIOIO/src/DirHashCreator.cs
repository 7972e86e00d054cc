/*
 * Computes one MD5 digest for a directory tree and returns it as lowercase hex. Files that pass
 * the ignore filters are visited in sorted full-path order. For each file, its lowercased relative
 * path is hashed and then its raw bytes, all into the same running MD5.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace NORNERIO.IO
{
    public class DirHashCreator
    {
        public DirHashCreator(string path, IEnumerable<string> fileExtsIgnore, IEnumerable<string> dirsIgnore)
        {
            _path = path;
            FileExtsIgnore = fileExtsIgnore;
            DirsIgnore = dirsIgnore;
        }

        #region Public Virtual
        /// <summary>
        /// Extension matches use Path.GetExtension, which keeps the leading dot, so entries need
        /// the form ".log". Directory entries must exactly equal a whole path segment, and the file
        /// name counts as a segment.
        /// </summary>
        public virtual string CreateMd5()
        {
            // Sorting before hashing fixes the file order, so the same tree always yields the same
            // hash. A file is dropped when its extension or any segment of its path is in an
            // ignore list.
            List<string> filesOrdered = Directory
                .GetFiles(_path, "*.*", SearchOption.AllDirectories)
                .OrderBy(p => p)
                .Where(
                    f => !FileExtsIgnore.Contains(Path.GetExtension(f))
                    && !(f.Split(Path.DirectorySeparatorChar)
                        .Intersect(DirsIgnore).Count() > 0)
                    ).ToList();

            MD5 md5 = MD5.Create();
            for (int i = 0; i < filesOrdered.Count; i++)
            {
                string file = filesOrdered[i];

                //hash path
                string relativePath = file.Substring(_path.Length + 1);
                byte[] pathBytes = Encoding.UTF8.GetBytes(relativePath.ToLower());
                md5.TransformBlock(pathBytes, 0, pathBytes.Length, pathBytes, 0);

                //hash contents
                byte[] contentBytes = File.ReadAllBytes(file);
                // The last file's bytes go through TransformFinalBlock, which closes the hash so
                // md5.Hash can be read afterwards.
                if (i == filesOrdered.Count - 1)
                     md5.TransformFinalBlock(contentBytes, 0, contentBytes.Length);
                else md5.TransformBlock(contentBytes, 0, contentBytes.Length, contentBytes, 0);
            }

            // With no files the loop never finalizes, so an empty final block closes the hash,
            // giving the MD5 of empty input.
            if (filesOrdered.Count == 0)
                md5.TransformFinalBlock(new byte[0], 0, 0);

            // Hash bytes AB 01 format as "AB-01", then become "ab01".
            return BitConverter.ToString(md5.Hash).Replace("-", "").ToLower();
        }
        #endregion

        #region Props
        public IEnumerable<string> FileExtsIgnore { get; private set; }
        public IEnumerable<string> DirsIgnore { get; private set; }
        #endregion

        #region Members
        string _path;
        #endregion
    }
}
