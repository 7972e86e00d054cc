/*
 * Creates a file at a path built from a file name and a folder provider. XmlFileCreator writes a
 * new XML document that holds only a UTF-8 declaration and an empty root element named rootName.
 * Saving first makes sure the provider's folder exists, then writes to the provider's full path
 * and replaces any file already there.
 */
using System.Xml.Linq;
using System;

namespace NORNERIO.IO
{ 
    public abstract class FileCreatorBase: IFileCreatorBase
    {
        protected readonly string _fileName;
        protected IFolderProvider _folderProvider;

        public FileCreatorBase(string fileName, IFolderProvider folderProvider)
        {
            _fileName = fileName;
            _folderProvider = folderProvider;
        }

        /// <summary>
        /// Virtual so that subclasses can place the file elsewhere; SaveXDoc writes to whatever
        /// this returns.
        /// </summary>
        public virtual String GetFullFilePath()
        {
            return _folderProvider.GetFullFilePath(_fileName);
        }

        public abstract void CreateFile();

    }


    public class XmlFileCreator: FileCreatorBase
    {
        private readonly string _rootName;
        public XmlFileCreator(string fileName, IFolderProvider folderProvider, string rootName):
            base(fileName, folderProvider)
        {
            _rootName = rootName;
        }

        public string RootName
        {
            get
            {
                return _rootName;
            }
        }

        public override void CreateFile()
        {
            SaveXDoc(CreateXDocWithRoot());
        }

        protected XDocument CreateXDocWithRoot()
        {
            XDocument xdoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            var root = new XElement(_rootName);
            xdoc.Add(root);
            return xdoc;
        }

        protected void SaveXDoc(XDocument xmlDoc)
        {
            _folderProvider.EnsureFolderExists();
            xmlDoc.Save(GetFullFilePath());
        }
    }
}
