using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NORNERIO.Data;
using NORNERIO.Data.Ado;
using Xunit;

namespace NORNERIO.Tests
{
	public class DataTests
	{
		class Person : Entity
		{
			public int Id { get; set; }
			public string Name { get; set; }
			public override string ToString() { return Name; }
		}

		class PersonTableConfig : DataTableConfig
		{
			public PersonTableConfig(AutoIncrementCol autoIncrCol)
			{
				var p = new Person();
				TableName = "Person";
				Funcs.Add(() => p.Id);
				Funcs.Add(() => p.Name);
				PrimaryKeyColsNames.Add("Id");
				AutoIncrCol = autoIncrCol;
			}
		}

		class PeopleConfig : DataSetConfig
		{
			public PeopleConfig(AutoIncrementCol autoIncrCol)
			{
				TableConfigs = new List<DataTableConfig> { new PersonTableConfig(autoIncrCol) };
			}
		}

		static DataSet CreatePeople(AutoIncrementCol autoIncrCol = null)
		{
			var ds = new DataSet("People");
			new DatasetCreator(new PeopleConfig(autoIncrCol)).CreateDatasetStructure(ds);
			return ds;
		}

		[Fact]
		public void DatasetIsBuiltFromConfigAndRowFilledFromLambdas()
		{
			DataTable dt = CreatePeople().Tables["Person"];
			Assert.Equal(typeof(int), dt.Columns["Id"].DataType);
			Assert.Equal(typeof(string), dt.Columns["Name"].DataType);
			Assert.Equal(new[] { "Id" }, dt.PrimaryKey.Select(c => c.ColumnName));

			var person = new Person { Id = 7, Name = "Ann" };
			DataRow dr = dt.NewRow();
			new DataRowMapper().SetColumnsData(dr, () => person.Id, () => person.Name);
			Assert.Equal(7, dr["Id"]);
			Assert.Equal("Ann", dr["Name"]);
			new DataRowMapper().SetColumnsData(dr, Name => "Bob");
			Assert.Equal("Bob", dr["Name"]);
		}

		[Fact]
		public void SelectManagerMarksAndCountsRows()
		{
			var dt = new DataTable();
			dt.Columns.Add("Sel", typeof(bool));
			for (int i = 0; i < 3; i++)
				dt.Rows.Add(false);
			var manager = new DataTableSelectManager(dt, "Sel");

			manager.SelectAll();
			Assert.Equal(3, manager.GetSelectedCount());
			manager.UnSelectAll();
			Assert.Equal(0, manager.GetSelectedCount());
			Assert.Equal(3, manager.GetAllCount());
		}

		class ListQuery : IQueryProvider<Person>
		{
			public List<Person> Items = new List<Person>();
			public IEnumerable<Person> GetAll() { return Items; }
		}

		class RecordingSaver : IContextSaver<Person>
		{
			public List<Person> Saved;
			public bool SaveChanges(IContextHolder<Person> contextHolder)
			{
				Saved = contextHolder.Store.ToList();
				return true;
			}
		}

		[Fact]
		public void ServiceSavesItsContextThroughTheSaver()
		{
			var query = new ListQuery();
			query.Items.Add(new Person { Id = 1, Name = "Ann" });
			var holder = new ListContextHolderUpdDel<Person>(query) { FuncPredicate = (a, b) => a.Id == b.Id };
			var saver = new RecordingSaver();
			var service = new ServiceCrOneUpdOneDelMany<Person>(
				new RepositoryCrOneUpdOneDelMany<Person>(holder),
				new UnitOfWorkFactorySaver<Person>(holder, saver));

			var bob = new Person { Id = 2, Name = "Bob" };
			service.Add(bob);
			service.SaveChanges();

			Assert.Equal(new[] { "Ann", "Bob" }, saver.Saved.Select(p => p.Name));
			Assert.Equal(ObjectState.Added, bob.ObjectState);
		}
	}
}
