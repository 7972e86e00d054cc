/*
 * Copies files from a directory tree into a flat set of output folders, one for each configured
 * name: a file goes into outDir\name when that name occurs anywhere in its full path. The
 * constructor records which of those output folders already exist. Flat reads and updates that
 * record and creates a folder just before its first copy. Files are visited in path order and
 * copied with overwrite, so two files with the same name headed for one folder leave only the
 * later one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NORNERIO.IO
{
    public class FilesFlatter
    {

        public FilesFlatter(IEnumerable<string> flatDirNames, string outDir):
            this(flatDirNames, outDir, new List<string>()){}

        public FilesFlatter(IEnumerable<string> flatDirNames, string outDir, IEnumerable<string> fileExtsIgnore)
        {
            _flatDirNames = flatDirNames;
            _outDir = outDir;
            // Duplicate names in flatDirNames make Dictionary.Add throw ArgumentException.
            _outDirExistsDict = new Dictionary<string, bool>(_flatDirNames.Count());
            foreach (string flatDirName in _flatDirNames)
            {
                if (Directory.Exists(this.GetFullFlatDirPath(flatDirName)))
                {
                    _outDirExistsDict.Add(flatDirName, true);
                }else
                {
                    _outDirExistsDict.Add(flatDirName, false);
                }

            }

            FileExtsIgnore = fileExtsIgnore;
        }

        private readonly IEnumerable<string> _flatDirNames;
        /// <summary>
        /// After the constructor, folder existence is read from this cache and not from the disk.
        /// </summary>
        private Dictionary<string, bool> _outDirExistsDict;
        private string _outDir;
        public IEnumerable<string> FileExtsIgnore { get; private set; }
       
        

        public void Flat(string inDir)
        {
            // Extensions come from Path.GetExtension and include the leading dot, so entries must
            // look like ".log"; with the default empty list nothing is skipped.
            IEnumerable<string> filter = from f in Directory.GetFiles(inDir, "*.*", SearchOption.AllDirectories).OrderBy(p => p).ToList()
                                         where !FileExtsIgnore.Contains(Path.GetExtension(f)) select f;
            List<string> files = filter.ToList();

            foreach (string file in files)
            {
                foreach (var flatDirName in _flatDirNames)
                {
                    // Substring test on the whole path, input root included. The first matching
                    // name wins and later names are not tried. Example: with names {bin, obj}, the
                    // file in\bin\obj\x.dll goes to outDir\bin\x.dll.
                    if (file.Contains(flatDirName))
                    {
                        this.CheckFlatDirExists(flatDirName);
                        SimpleFileCopier fileCopier = new SimpleFileCopier(file);
                        var destFile = Path.Combine(this.GetFullFlatDirPath(flatDirName), Path.GetFileName(file));
                        // A file that cannot be copied stops the flattening with the copier's error.
                        if (!fileCopier.Copy(destFile, true))
                            throw fileCopier.Error;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Always returns true; what it does is create the folder and mark it in the cache.
        /// </summary>
        private bool CheckFlatDirExists(string flatDirName)
        {
            if (!this.IsFlatDirExists(flatDirName))
            {
                Directory.CreateDirectory(this.GetFullFlatDirPath(flatDirName));
                _outDirExistsDict[flatDirName] = true;
            }

            return true;
        }

        public string GetFullFlatDirPath(string flatDirName)
        {
            return Path.Combine(_outDir, flatDirName);
        }

        /// <summary>
        /// A name missing from the cache is recorded as absent, so the caller creates its folder.
        /// </summary>
        private bool IsFlatDirExists(string flatDirName)
        {
            if (!_outDirExistsDict.ContainsKey(flatDirName))
            {
                _outDirExistsDict.Add(flatDirName, false);
                return false;
            }

            return _outDirExistsDict[flatDirName];
        }
    }
}
