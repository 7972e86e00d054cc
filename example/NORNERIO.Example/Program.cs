using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NORNERIO.Data.Ado;
using NORNERIO.IO.Replace;
using NORNERIO.IO.Replace.Sql;

namespace NORNERIO.Example
{
    /// <summary>
    /// NORNERIO.Example.exe SCRIPT.sql STORE.xml: prints the script in rerunnable form and records
    /// the object it rewrote in STORE.xml, with column names taken from the lambdas.
    /// </summary>
    class Program
    {
        class RewriteTable : DataTableConfig
        {
            public string ObjectName { get; set; }

            public RewriteTable()
            {
                TableName = "Rewrite";
                Funcs.Add(() => ObjectName);
            }
        }

        class RewritesConfig : DataSetConfig
        {
            public RewritesConfig(DataTableConfig table)
            {
                TableConfigs = new List<DataTableConfig> { table };
            }
        }

        static void Main(string[] args)
        {
            var factory = new SqlReplacerFactory(new InsertTempTableEndCommands("PRINT '{0} created'", "PRINT '{0} kept'"));
            using (var reader = new StreamReader(args[0]))
                new LineReplaceManager(reader, Console.Out, factory).Replace();

            var rewrite = new RewriteTable();
            rewrite.ObjectName = File.ReadLines(args[0]).Select(factory.GetReplacer).OfType<ObjectReplacer>().First().ObjectName;

            var provider = new DatasetProviderFromFile(args[1], new DatasetCreator(new RewritesConfig(rewrite)));
            var table = provider.GetStore().Tables["Rewrite"];
            var row = table.NewRow();
            new DataRowMapper().SetColumnsData(row, () => rewrite.ObjectName);
            table.Rows.Add(row);
            new UnitOfWorkFactory(table.DataSet, provider).Create().Commit();
            Console.WriteLine("-- {0} recorded in {1} ({2} rows)", rewrite.ObjectName, provider.FullFileName, table.Rows.Count);
        }
    }
}
