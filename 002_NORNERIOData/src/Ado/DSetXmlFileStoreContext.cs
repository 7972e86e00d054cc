/*
 * Saves a shared DataSet to an XML file together with its schema. A failed write becomes a -1
 * result, and the exception is kept in Error for UnitOfWork to rethrow.
 */
using System;
using System.Data;

namespace NORNERIO.Data.Ado
{
	public class DSetXmlFileStoreContext : IStoreContext
	{
		private readonly DataSet _ds;
		private string _fullFileName;
		
		public DSetXmlFileStoreContext(string fullFileName, DataSet ds)
		{
			_ds = ds;
			_fullFileName = fullFileName;
		}
		
		public int SaveStore()
		{
			try {
				// Writing the schema lets DatasetProviderFromFile load the file again with
				// XmlReadMode.ReadSchema.
				_ds.WriteXml(_fullFileName, XmlWriteMode.WriteSchema);
				return 0;
			} catch (Exception ex) {
				Error = ex;
				return -1;
			}
		}
		
		public Exception Error
		{ 
			get; private set; 
		}
	}
}
