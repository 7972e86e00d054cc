/*
 * Loads a DataSet from an XML file when the file exists, and otherwise builds its empty structure
 * through IDatasetCreator. SaveStore writes it back to the same path.
 */
using System.Data;
using System.IO;
using NORNERIO.Utility;

namespace NORNERIO.Data.Ado
{
	public class DatasetProviderFromFile
	{
		private readonly string _dsFileName;
		private readonly IDatasetCreator _dsCreator;
		
		public DatasetProviderFromFile (string dsFileName, IDatasetCreator dsCreator)
		{
			_dsFileName = dsFileName;
			_dsCreator = dsCreator;
		}
		
		public string FullFileName
		{
			// The path is recomputed through SettingsHelper on each access.
			get { return SettingsHelper.GetSettingsFilePath(_dsFileName); }
		}		
		
		public DataSet GetStore()
		{
			// The DataSet is named after the file without its extension, so store.xml gives store.
			var ds = new DataSet(Path.GetFileNameWithoutExtension(_dsFileName));
			
			if (File.Exists(FullFileName))
				ds.ReadXml(FullFileName, XmlReadMode.ReadSchema);
			else
				_dsCreator.CreateDatasetStructure(ds);
				
			return ds;
		}
		
		public void SaveStore(DataSet ds)
		{
			// Unlike DSetXmlFileStoreContext, this lets write errors propagate to the caller.
			ds.WriteXml(FullFileName, XmlWriteMode.WriteSchema);
		}
	}
}
