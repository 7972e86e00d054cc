using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NORNERIO.Data;
using NORNERIO.Data.Ado;
using NORNERIO.Utility;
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
			new DataRowMapper().SetColumnsData(dr, () => person.Name);
			Assert.Equal("Ann", dr["Name"]);
		}

		[Fact]
		public void AutoIncrementUsesTheConfiguredSeedAndStep()
		{
			DataTable dt = CreatePeople(new AutoIncrementCol { ColName = "Id", AutoIncrementSeed = 10, AutoIncrementStep = 5 }).Tables[0];
			dt.Rows.Add(null, "a");
			dt.Rows.Add(null, "b");
			Assert.Equal(new[] { 10, 15 }, dt.Rows.Cast<DataRow>().Select(r => (int)r["Id"]));
		}

		[Fact]
		public void StoreCommittedThroughAUnitOfWorkIsReadBack()
		{
			string name = "store-" + Guid.NewGuid().ToString("N") + ".xml";
			var provider = new DatasetProviderFromFile(name, new DatasetCreator(new PeopleConfig(null)));
			string cwd = Environment.CurrentDirectory;
			try
			{
				// A program started from another folder still finds its store.
				Environment.CurrentDirectory = Path.GetTempPath();
				DataSet ds = provider.GetStore();
				ds.Tables["Person"].Rows.Add(1, "Ann");
				Assert.True(new UnitOfWorkFactory(ds, provider).Create().Commit());

				var again = new DatasetProviderFromFile(name, new DatasetCreator(new PeopleConfig(null)));
				Assert.Equal(provider.FullFileName, again.FullFileName);
				DataSet read = again.GetStore();
				Assert.Equal("Ann", read.Tables["Person"].Rows[0]["Name"]);

				read.Tables["Person"].Rows.Add(2, "Bob");
				again.SaveStore(read);
				Assert.Equal(2, provider.GetStore().Tables["Person"].Rows.Count);
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
				File.Delete(provider.FullFileName);
			}
		}

		[Fact]
		public void FailedCommitThrows()
		{
			var provider = new DatasetProviderFromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "s.xml"),
				new DatasetCreator(new PeopleConfig(null)));
			var ex = Assert.ThrowsAny<Exception>(() => new UnitOfWorkFactory(provider.GetStore(), provider).Create().Commit());
			Assert.IsAssignableFrom<IOException>(ex.InnerException);
		}

		[Fact]
		public void RelationNavigatesFromParentToChildren()
		{
			var ds = new DataSet();
			ds.Tables.Add("Parent").Columns.Add("Id", typeof(int));
			DataTable child = ds.Tables.Add("Child");
			child.Columns.Add("ParentId", typeof(int));
			ds.Tables["Parent"].Rows.Add(1);
			child.Rows.Add(1);
			child.Rows.Add(1);
			child.Rows.Add(2);

			ds.BeginInit();
			ds.Relations.AddRange(new[] { new DataRelationConfig("ParentChild", "Parent", "Child", new[] { "Id" }, new[] { "ParentId" }).CreateRelation() });
			ds.EndInit();
			Assert.Equal(2, ds.Tables["Parent"].Rows[0].GetChildRows("ParentChild").Length);
		}

		[Fact]
		public void SelectManagerMarksAndCountsRows()
		{
			var dt = new DataTable();
			dt.Columns.Add("Sel", typeof(bool));
			for (int i = 0; i < 4; i++)
				dt.Rows.Add(false);
			dt.AcceptChanges();
			dt.Rows[3].Delete();
			ISelectManager manager = new DataTableSelectManager(dt, "Sel");

			manager.SelectAll();
			Assert.Equal(3, manager.GetSelectedCount());
			manager.UnSelectAll();
			Assert.Equal(0, manager.GetSelectedCount());
			Assert.Equal(4, manager.GetAllCount());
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

		[Fact]
		public void RepositoryMarksStatesOnlyForAcceptedItems()
		{
			var query = new ListQuery();
			var ann = new Person { Id = 1, Name = "Ann" };
			query.Items.Add(ann);
			var holder = new ListContextHolderUpdDel<Person>(query) { FuncPredicate = (a, b) => a.Id == b.Id };
			var service = new ServiceCrOneDelMany<Person>(new RepositoryCrOneUpdOneDelMany<Person>(holder), new UnitOfWorkFactorySaver<Person>(holder, new RecordingSaver()));

			var stranger = new Person { Id = 9, Name = "Zed" };
			Assert.Throws<ApplicationException>(() => service.Delete(new[] { ann, stranger }));
			Assert.Equal(ObjectState.Unchanged, ann.ObjectState);
			Assert.Equal(ObjectState.Unchanged, stranger.ObjectState);
			var repository = new RepositoryCrOneUpdOneDelMany<Person>(holder);
			Assert.Throws<ApplicationException>(() => repository.Update(stranger));
			Assert.Equal(ObjectState.Unchanged, stranger.ObjectState);

			repository.Update(ann);
			Assert.Equal(ObjectState.Modified, ann.ObjectState);
			service.Delete(new[] { ann });
			Assert.Equal(ObjectState.Deleted, ann.ObjectState);
			Assert.Equal(new[] { ann }, service.GetAll());
		}

		class DeletingHolder : ListContextHolderUpdDel<Person>
		{
			public DeletingHolder(ListQuery query) : base(query) { }
			public IEnumerable<Person> DeleteWith(Person item, Func<Person, Person, bool> funcPredicate)
			{
				return Delete(new[] { item }, funcPredicate);
			}
		}

		[Fact]
		public void ProtectedDeletePassesTheStoredItemFirst()
		{
			var query = new ListQuery();
			query.Items.AddRange(new[] { new Person { Id = 1, Name = "ann" }, new Person { Id = 2, Name = "bob" }, new Person { Id = 3, Name = "cid" } });
			var matches = new DeletingHolder(query).DeleteWith(new Person { Id = 2 },
				(stored, given) => stored.Id == given.Id && (given.Name == null || stored.Name == given.Name));
			Assert.Equal(new[] { "bob" }, matches.Select(p => p.Name));
		}

		[Fact]
		public void ContextHolderKeepsItsListUntilReset()
		{
			var query = new ListQuery();
			var holder = new ListContextHolder<Person>(query);
			holder.Add(new Person { Name = "Ann" });
			query.Items.Add(new Person { Name = "Bob" });
			Assert.Equal(new[] { "Ann" }, holder.Store.Select(p => p.Name));
			holder.ResetStore();
			Assert.Equal(new[] { "Bob" }, holder.Store.Select(p => p.Name));
		}
	}
}
