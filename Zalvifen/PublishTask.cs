/*
 * Publishes schema changes from a ModelWorkspace inside one scope on the task's connection. Handle
 * processes the object queue, validates the workspace, applies table and column changes to the
 * target database, and traverses the expanded data tree. It then commits and resets the metadata
 * store. PublishModel sorts workspace items into model, entity and attribute records, requires
 * them all to name one database, and runs the generated DDL on a separate DatabaseConnection. The
 * helper methods only append SQL text to the list they are given.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Zalvifen
{
	public class PublishTask : QueryExecutor
	{
		public PublishTask(EntityModel model)
			: base(model)
		{
			// Asserts that the model's Id equals WellKnownIds.ConstraintTypeId.
			DebugAssert.AssertTrue(model.Id == WellKnownIds.ConstraintTypeId);
		}

		public override void Handle(ModelWorkspace workspace)
		{
			try
			{
				this.Open();
				connection.BeginScope();

				(new ObjectQueueProcessor()).Process(workspace);
				(new ValidationChecker(true)).ValidateAll(workspace);
				// The DDL runs after validation and before the tree traversal. It commits on its
				// own connection before this scope commits.
				PublishModel(workspace);
				DataTreeBuilder builder = new DataTreeBuilder();
				builder.ExpandAll(workspace);
				(new ModelTraverser(connection)).Traverse(builder);

				this.connection.CommitScope();
				// Reached only after a successful commit.
				MetadataStore.Reset2();
			}
			catch (Exception e)
			{
				// Rolls back, writes the message and stack trace to the log, then rethrows the
				// original exception.
				this.connection.Rollback();
				Log.FormatMessage(e.Message, new object[0]);
				Log.FormatMessage(e.StackTrace, new object[0]);
				throw;
			}
			finally
			{
				Close();
			}
		}

		public void PublishModel(ModelWorkspace workspace)
		{
			List<ModelDefinition> models = new List<ModelDefinition>();
			List<EntityWrapper2> entities = new List<EntityWrapper2>();
			List<AttributeItem> attributes = new List<AttributeItem>();

			foreach (DomainObject item in workspace)
			{
				if (item.Schema == workspace.Model.Entities["model"])
				{
					models.Add(ModelDefinition.WrapModel(item));
				}
				else if (item.Schema == workspace.Model.Entities["entity"])
				{
					entities.Add(EntityWrapper2.FromBag(item));
				}
				else if (item.Schema == workspace.Model.Entities["attribute"])
				{
					attributes.Add(AttributeItem.Wrap(item));
				}
			}

			// Holds the first database name seen, and a later record naming another one aborts the
			// publish. For example, a model on A and an attribute whose entity's model is on B
			// throw.
			String dbName = null;
			foreach (ModelDefinition m1 in models)
			{
				if (dbName != null && dbName != m1.DbName)
					throw new FormattedException3("cannot publish more than one model", new object[0]);
				dbName = m1.DbName;
			}

			foreach (EntityWrapper2 entity in entities)
			{
				if (dbName != null && dbName != entity.Model.DbName)
					throw new FormattedException3("cannot publish more than one model", new object[0]);
				dbName = entity.Model.DbName;
			}

			foreach (AttributeItem attribute in attributes)
			{
				if (dbName != null && dbName != attribute.Entity.Model.DbName)
					throw new FormattedException3("cannot publish more than one model", new object[0]);
				dbName = attribute.Entity.Model.DbName;
			}

			// When no database name was found, e.g. there are no model, entity or attribute
			// records, no connection is opened.
			if (dbName == null)
				return;

			DatabaseConnection z = new DatabaseConnection(dbName);

			try
			{
				z.BeginScope();

				List<string> statements = new List<string>();

				// Table statements are queued before column statements, so a new table exists
				// before columns are added to it. Records that were neither created nor deleted
				// produce no statement.
				foreach (EntityWrapper2 entity in entities)
				{
					if (entity.Bag.IsCreated)
					{
						AddCreateTableStatement(entity, statements);
					}
					else if (entity.Bag.IsDeleted)
					{
						AddDropTableStatement(entity, statements);
					}
				}

				foreach (AttributeItem attribute in attributes)
				{
					if (attribute.BaseRecord.IsCreated)
					{
						AddAlterAddColumnStatement(attribute, statements);
					}
					else if (attribute.BaseRecord.IsDeleted && !attribute.Entity.Bag.IsDeleted)
					{
						AddAlterDropColumnStatement(attribute, statements);
					}
				}

				// Statements run in list order inside z's scope, and any failure rolls back and
				// rethrows.
				foreach (string s in statements)
					z.ExecuteUpdate(s);

				z.CommitScope();
			}
			catch
			{
				z.Rollback();
				throw;
			}
			finally
			{
				((IDisposable)z).Dispose();
			}
		}

		public void AddCreateTableStatement(EntityWrapper2 entity, List<string> statements)
		{
			// Each new table gets a guid primary-key id column and an integer status-code column,
			// with identifiers quoted by DatabaseProvider.
			string q = "Create table {0} ( {1} {2} Primary Key, {3} {4} )";

			string s = String.Format(q, new object[] { DatabaseProvider.QuoteIdentifier(entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(entity.IdFieldName), DatabaseProvider.FormatTruncated("guid", 0), DatabaseProvider.QuoteIdentifier(entity.StatusCodeFieldName), DatabaseProvider.FormatTruncated("integer", 0) });
			statements.Add(s);
		}

		public void AddDropTableStatement(EntityWrapper2 entity, List<string> statements)
		{
			string s = String.Format("Drop table {0}", new object[] { DatabaseProvider.QuoteIdentifier(entity.QualifiedDbName) });
			statements.Add(s);
		}

		public void AddAlterAddColumnStatement(AttributeItem attribute, List<string> statements)
		{
			// Dynamic associates get no column and associates get a guid column. Encrypted simple
			// attributes get an image column, and other simple ones get their DataType, sized only
			// for strings: a string of Length 50 passes 50, while an integer passes 0.
			if (attribute.IsDynamicAssociate)
			{
			}
			else if (attribute.IsAssociate)
			{
				string s = String.Format("Alter table {0} Add {1} {2}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName), DatabaseProvider.FormatTruncated("guid", 0) });
				statements.Add(s);
			}
			else if (attribute.IsSimple)
			{
				if (attribute.IsEncrypted)
				{
					string s = String.Format("Alter table {0} Add {1} {2}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName), DatabaseProvider.FormatTruncated("image", 0) });
					statements.Add(s);
				}
				else
				{
					int q = 0;
					if (attribute.DataType == "string")
						q = attribute.Length;

					string s = String.Format("Alter table {0} Add {1} {2}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName), DatabaseProvider.FormatTruncated(attribute.DataType, q) });
					statements.Add(s);
				}
			}
		}

		public void AddAlterDropColumnStatement(AttributeItem attribute, List<string> statements)
		{
			// Every branch except the dynamic-associate one emits the same drop-column statement.
			if (attribute.IsDynamicAssociate)
			{
			}
			else if (attribute.IsAssociate)
			{
				string s = String.Format("Alter table {0} Drop column {1}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName) });
				statements.Add(s);
			}
			else if (attribute.IsSimple)
			{
				if (attribute.IsEncrypted)
				{
					string s = String.Format("Alter table {0} Drop column {1}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName) });
					statements.Add(s);
				}
				else
				{
					string s = String.Format("Alter table {0} Drop column {1}", new object[] { DatabaseProvider.QuoteIdentifier(attribute.Entity.QualifiedDbName), DatabaseProvider.QuoteIdentifier(attribute.DbName) });
					statements.Add(s);
				}
			}
		}
	}
}
