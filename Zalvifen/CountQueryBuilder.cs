using System.Text;

namespace Zalvifen
{
    public class CountQueryBuilder:SqlQueryBuilder
    {
        public CountQueryBuilder(DatabaseConnection da):base(da){}

        #region 获取报表记录数

        /// <summary>
        /// Builds and runs "select [distinct] count(*) from &lt;table&gt; as &lt;context&gt; [where
        /// ...]" and returns the single count.
        /// </summary>
        public int CountRows(QueryPlan sqlSelect)
        {
            CreateCommand();
            FromClause.AppendFormat("{0} as {1}", Format(sqlSelect.Definition.DbQualifiedName), sqlSelect.ContextName);

            foreach (IFolderController item in sqlSelect.Conditions)
            {
                // Only ready conditions add to the where text. With none, the count covers the
                // whole table.
                if (item.IsReady) item.Bind(this, sqlSelect);
            }

            // Gives "select  distinct count(*)", which counts rows rather than distinct values.
            if (sqlSelect.IsDistinct) SelectClause.Append(" distinct");

            AppendJoins(sqlSelect.Context);

            StringBuilder sb = new StringBuilder(2048);
            sb.AppendFormat("select {0} count(*) from {1}", SelectClause.ToString(), FromClause.ToString());
            if (Builder.Length > 0) sb.AppendFormat(" where {0}", Builder);

            Command.CommandText = sb.ToString();

            using (IReaderWrapper reader = Connection.ReadCommand(Command))
            {
                // The result is read from the first row; count(*) always returns exactly one.
                reader.Read();
                return reader.GetInt32(0);
            }
        }
        #endregion
    }
}
