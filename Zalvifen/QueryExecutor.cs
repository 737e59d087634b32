/*
 * Runs query plans against the database of an entity model and writes a workspace's changes back
 * to it. Every operation opens and closes one shared connection through a reference count, so
 * nested calls such as GetStatement into OpenReader reuse the same connection, and it is disposed
 * only when the outermost caller closes. Read results are returned as objects, serialized to XML
 * strings, counted, or filled into a DataTable.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using Zalvifen;

namespace Zalvifen
{
	public class QueryExecutor : IQueryProvider, IExtendedHandler
	{
		public EntityModel Model;       
			
		public DatabaseConnection connection = null;
		/// <summary>
		/// Number of Open calls not yet matched by Close; the connection exists while this is above
		/// zero.
		/// </summary>
		public int OpenCount = 0;

		public QueryExecutor(EntityModel model)
		{
            Model = model;
		}

        /// <summary>
        /// 读取查询的对象，并以字符串形式返回
        /// </summary>
        public string GetStatement(QueryPlan plan)
        {
            // Reads into a new workspace for the plan's model, so results are kept apart from any
            // caller's workspace.
            ModelWorkspace workspace = new ModelWorkspace(plan.Definition.Model);
            DomainObject result = OpenReader(workspace, plan);
            XmlEntityWriter srb = new XmlEntityWriter();
            srb.WriteEntity(result, plan.Context);
            return srb.ToString();

        }

        public string GetCollectionStatement(QueryPlan plan)
        {
            ModelWorkspace workspace = new ModelWorkspace(plan.Definition.Model);
            WorkingCollectionBase results = ExecuteQuery(workspace, plan);
            XmlEntityWriter srb = new XmlEntityWriter();
            // The rows are written inside a "resultset" element.
            srb.WriteCollection(results, "resultset", plan.Context);
            return srb.ToString();
        }

        public string GetCommandText(QueryPlan plan) { return GetCollectionStatement(plan); }


        public void Open()
        {
            // Example: two Opens give a count of 2; the first Close leaves 1 and keeps the
            // connection, the second disposes it and sets it to null, so the next Open creates a
            // new one.
            if (this.connection == null)
            {
                this.connection = new DatabaseConnection(Model.DbName);
            }
            this.OpenCount++;
        }
        public void Close()
        {
            this.OpenCount--;
            if (this.OpenCount == 0)
            {
                this.connection.Dispose();
                this.connection = null;
            }
        }
        public virtual DomainObject OpenReader(ModelWorkspace workspace, QueryPlan plan)
        {
            try
            {
                // Open and Close wrap each read in try/finally so the count returns to its earlier
                // value even when loading throws.
                this.Open();
                EntityLoader loader = new EntityLoader(this.connection, plan);
                return loader.ReadObject(workspace, plan.Definition);
            }
            finally
            {
                this.Close();
            }
        }
		
		public virtual WorkingCollectionBase ExecuteQuery(ModelWorkspace workspace, QueryPlan plan)
		{  
			try 
			{               
				this.Open();
                EntityLoader loader = new EntityLoader(this.connection, plan);
				return loader.ReadCollection(workspace, plan.Definition);
			}
			finally 
			{
				this.Close();
			}
		}

        public int ExecuteScalar(QueryPlan plan)
        {
            try
            {
                this.Open();
                CountQueryBuilder socm = new CountQueryBuilder(this.connection);
                int effected = socm.CountRows(plan);
                return effected;
            }
            finally
            {
                this.Close();
            }
        }

        /// <summary>
        /// 通过实体定义生成子类数据表
        /// </summary>
        public System.Data.DataTable FillTable(QueryPlan plan)
        {
            try
            {
                this.Open();
                GroupQueryBuilder scam = new GroupQueryBuilder(this.connection);
                return scam.RunGroupQuery(plan);
            }
            finally
            {
                this.Close();
            }
        }

        /// <summary>	        
        /// 写回WBS中的实体，会修改服务器中的实体数据
        /// </summary>
        public virtual void Handle(ModelWorkspace workspace)
        {
            try
            {
                // Steps run inside one connection scope in this order: process queued objects,
                // validate the whole workspace, expand it into a tree, traverse that tree against
                // the connection, then commit. Any exception rolls the scope back, logs the
                // message and stack trace, and is rethrown.
                Open();
                connection.BeginScope();

                ObjectQueueProcessor sctc = new ObjectQueueProcessor();
                sctc.Process(workspace);
                

                ValidationChecker checker = new ValidationChecker(true);
                checker.ValidateAll(workspace);

                DataTreeBuilder scrvc = new DataTreeBuilder();
                scrvc.ExpandAll(workspace);

                ModelTraverser traverser = new ModelTraverser(this.connection);
                traverser.Traverse(scrvc);
                connection.CommitScope();
            }
            catch (Exception e)
            {
                connection.Rollback();
                Log.Error(e.Message);
                Log.Error(e.StackTrace);
                throw;
            }
            finally
            {
                Close();
            }
			
		}
       
	}
}
