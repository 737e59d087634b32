/*
 * Turns an entity model into an XML-wrapped SQL batch, calls CreateTable with the model's database
 * name, then runs the batch in one transaction. Each child element of the script's root holds one
 * statement as its trimmed inner text. RunSql runs a single statement in the same way. Both paths
 * go through ExecuteStatement, which logs the rows of select queries and logs and rethrows any
 * failure.
 */
namespace Zalvifen
{
    using System;
    using System.Data;
    using System.Xml;

    public class SqlScriptExecutor : MarshalByRefObject, ISqlExecutor
    {
        public IDatabaseDialect Connections = null;

        public SqlScriptExecutor()
        {
            Connections = DatabaseProvider.Provider;
        }

        public void ExecuteScript(EntityModel model)
        {
            // Step 1. Create SQL from the design
            System.IO.StringWriter wTextWriter = 
                new System.IO.StringWriter(new System.Text.StringBuilder(2048));

            SqlScriptWriter wSQLer = new SqlScriptWriter(model,
                new System.Xml.XmlTextWriter(wTextWriter));
            wSQLer.WriteBatch();

            Log.Info(wTextWriter.ToString());

            // The script is generated before the database is made, so a failure while generating
            // makes no database.
            Connections.CreateTable(model.DbName);

            // The same string is logged and then executed, so the log shows exactly what ran.
            RunXmlScript(model.DbName, wTextWriter.ToString());
        }

        public void RunXmlScript(string database, string script)
        {
            XmlDocument wXMLDocument = new XmlDocument();
            wXMLDocument.LoadXml(script);

            Log.Info("Run SQL on database {0}", database);

            IDbConnection wConnection = Connections.OpenConnection(database);
            wConnection.Open();

            // Every statement runs on this one command and transaction, so they commit together.
            IDbTransaction wTransaction = wConnection.BeginTransaction();

            IDbCommand wCommand = wConnection.CreateCommand();
            wCommand.Transaction = wTransaction;
            wCommand.CommandType = CommandType.Text;

            // ExecuteStatement logs and rethrows exceptions, so a failing statement stops the script
            // before Commit is reached.
            for (int i = 0; 
                i < wXMLDocument.DocumentElement.ChildNodes.Count; i++)
                 ExecuteStatement(wCommand, 
                    wXMLDocument.DocumentElement.ChildNodes[i]
                        .InnerText.Trim());

            wTransaction.Commit();
            wConnection.Close();
        }

        /// <summary>
        /// Follows the same sequence as RunXmlScript for one raw statement, with no XML parsing or
        /// trimming.
        /// </summary>
        public void RunSql(string database, string sql)
        {
            Log.Info("Run SQL on database {0}", database);

            IDbConnection wConnection = Connections.OpenConnection(database);
            wConnection.Open();

            IDbTransaction wTransaction = wConnection.BeginTransaction();

            IDbCommand wCommand = wConnection.CreateCommand();
            wCommand.Transaction = wTransaction;
            wCommand.CommandType = CommandType.Text;

            ExecuteStatement(wCommand, sql);

            wTransaction.Commit();
            wConnection.Close();
        }

        public void ExecuteStatement(IDbCommand command, string sql)
        {
            Log.Info(sql);

            try
            {
                command.CommandText = sql;

                // The test ignores case but not leading whitespace; RunXmlScript trims its
                // statements, while RunSql passes sql as given.
                if (sql.ToLower().StartsWith("select"))
                {
                    IDataReader wReader = command.ExecuteReader();

                    while (wReader.Read())
                    {
                        // Each column of every row is logged as a name and value pair.
                        for (int i = 0; i < wReader.FieldCount; i++)
                            Log.Info("{0:20} : {1}",
                                new object[] { wReader.GetName(i),
                            wReader.GetValue(i).ToString() });
                    }
                    wReader.Close();
                }
                else
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception wEx)
            {
                Log.Error(wEx.Message);
                throw;
            }
        }
    }
}
