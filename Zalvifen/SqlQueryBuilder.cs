/*
 * Turns a QueryPlan into one SQL select statement and runs it on the connection. Each clause
 * collects in its own builder, reset by CreateCommand, while WHERE terms go through the inherited
 * FormatAll into the base Builder. BuildQuery appends conditions, sort order, paging and joins,
 * then joins the pieces into the command text. Paging uses top N plus keyset continuation after
 * the last seen id, and joins follow the plan's node tree recursively.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Zalvifen
{
	public class SqlQueryBuilder : WhereBuilder
	{
		/// <summary>
		/// Query nodes already joined, so a node reached twice gets one join.
		/// </summary>
		public Hashtable VisitedNodes;
		public StringBuilder SelectClause;
		public StringBuilder ColumnList;
		public StringBuilder FromClause;
		public StringBuilder OrderByClause;
		public StringBuilder LimitClause;

		public SqlQueryBuilder (DatabaseConnection connection) : base (connection)
		{
		}
		
		/// <summary>
		/// Must run before anything appends, since it replaces every clause builder; BuildQuery
		/// calls it first.
		/// </summary>
		public override void CreateCommand ()
		{
			base.CreateCommand ();
			VisitedNodes = new Hashtable ();
			SelectClause = new StringBuilder (1024);
			ColumnList = new StringBuilder (1024);
			FromClause = new StringBuilder (1024);
			OrderByClause = new StringBuilder (1024);
			LimitClause = new StringBuilder (1024);
		}

		/// <summary>
		/// Separates terms with commas. With no args the text is appended as is, so literal braces
		/// in a column name do not go through format parsing.
		/// </summary>
		public void AppendOrderTerm (string format, params object[] args)
		{
			if (OrderByClause.Length > 0)
				OrderByClause.Append (",");

			if (args.Length == 0)
				OrderByClause.Append (format);
			else
				OrderByClause.AppendFormat (format, args);
		}

		public void AppendTopFilter (QueryPlan plan)
		{
			string idColumn = plan.ContextName + "." + Format (plan.Definition.IdAttributeName);

			// The id column goes last in the sort, after the plan's own criteria added in
			// BuildQuery, so rows tied on every criterion are still ordered by id.
			SelectClause.AppendFormat (" top {0}", plan.PageSize.ToString (AppHelpers.InvariantCulture));
			AppendOrderTerm (idColumn);

			// A first page, with no previous id, needs only top N.
			if (plan.PagingAfter == Guid.Empty)
				return;

			Trim ();

			StringBuilder equalities = new StringBuilder ();

			// Builds keyset continuation. Each criterion adds a term meaning past the start value
			// on this column with every earlier column equal, then records its own equality for
			// later terms. In ascending order a null start selects the rows that have a value. In
			// descending order nulls count as after any value, and a null start adds only the
			// equality.
			foreach (SortCriterion criterion in plan.OrderingItems)
			{
				QueryNode node = plan.Context.FindPath (criterion.Attribute);
				string column = FormatWith (node.Name, criterion.Attribute.Last);

				if (criterion.IsAscending)
				{
					if (criterion.StartValue == null)
					{
						FormatAll ("((not({0} is null)) {1})", new object [] { column, equalities.ToString () });
						equalities.AppendFormat (" and ({0} is null)", column);
					}
					else
					{
						IDataParameter parameter = AddValueParameter (criterion.Attribute.Last, criterion.StartValue);
						FormatAll ("(({0}>{1}) {2})", new object [] { column, parameter.ParameterName, equalities.ToString () });
						equalities.AppendFormat (" and ({0}={1})", column, parameter.ParameterName);
					}
				}
				else
				{
					if (criterion.StartValue == null)
					{
						equalities.AppendFormat (" and ({0} is null)", column);
					}
					else
					{
						IDataParameter parameter = AddValueParameter (criterion.Attribute.Last, criterion.StartValue);
						FormatAll ("((({0}<{1}) or ({0} is null)) {2})", new object [] { column, parameter.ParameterName, equalities.ToString () });
						equalities.AppendFormat (" and ({0}={1})", column, parameter.ParameterName);
					}
				}
			}

			// Finally, rows equal on every criterion must have an id above PagingAfter.
			IDataParameter guidParameter = AddParameter ("guid", plan.PagingAfter);
			FormatAll ("({0}>{1} {2})", new object [] { idColumn, guidParameter.ParameterName, equalities.ToString () });
			Upper ();
		}

		public IReaderWrapper BuildQuery (QueryPlan plan)
		{
			CreateCommand ();

			string idColumn = plan.ContextName + "." + Format (plan.Definition.IdAttributeName);
			string idAlias = plan.ContextName + "_" + plan.Definition.IdAttributeName;

			ColumnList.AppendFormat ("{0} as {1}", idColumn, idAlias);
			FromClause.AppendFormat ("{0} as {1}", Format (plan.Definition.DbQualifiedName), plan.ContextName);

			// A plan with a specific id narrows the query to that id.
			if (plan.Id != Guid.Empty)
			{
				IDataParameter parameter = AddParameter ("guid", plan.Id);
				FormatAll ("({0}={1})", new object [] { idColumn, parameter.ParameterName });
			}

			foreach (IFolderController condition in plan.Conditions)
			{
				// Conditions that are not ready are skipped rather than bound.
				if (condition.IsReady)
					condition.Bind (this, plan);
			}

			foreach (SortCriterion criterion in plan.OrderingItems)
			{
				QueryNode node = plan.Context.FindPath (criterion.Attribute);

				if (criterion.IsAscending)
					AppendOrderTerm ("{0}", FormatWith (node.Name, criterion.Attribute.Last));
				else
					AppendOrderTerm ("{0} desc", FormatWith (node.Name, criterion.Attribute.Last));
			}

			if (plan.IsDistinct)
				SelectClause.Append (" distinct");

			// Paging runs after the sort loop so the id tiebreaker lands at the end of ORDER BY.
			if (plan.HasPaging)
				AppendTopFilter (plan);

			// Joins are added last, and they also extend the column list.
			AppendJoins (plan.Context);

			StringBuilder sb = new StringBuilder (2048);
			sb.AppendFormat ("select {0} {1} from {2}", SelectClause.ToString (), ColumnList.ToString (), FromClause.ToString ());

			if (Builder.Length > 0)
				sb.AppendFormat (" where {0}", Builder);

			if (OrderByClause.Length > 0)
				sb.AppendFormat (" order by {0}", OrderByClause);

			sb.Append (LimitClause);

			Command.CommandText = sb.ToString ();

			return Connection.ReadCommand (Command);
		}

		public void AppendJoins (QueryNode node)
		{
			// Marked before the loop, so a link that leads back to this node does not join it
			// again.
			VisitedNodes [node] = true;

			foreach (AttributeDef attribute in node.FilteredLinks)
			{
				if (attribute is ClassifiedAttribute)
				{
					// Aliases are the node name, an underscore and the attribute name; for
					// example, t0 and owner give t0_owner.
					ColumnList.AppendFormat (",{0} as {1}", node.Name + "." + Format (attribute.ColumnName), node.Name + "_" + attribute.Name);
				}
				else if (attribute is BranchSelector)
				{
					BranchSelector selector = attribute as BranchSelector;
					ColumnList.AppendFormat (",{0} as {1}", node.Name + "." + Format (attribute.ColumnName), node.Name + "_" + attribute.Name);

					QueryNode child = node.FindChild (selector);

					if (child != null && !VisitedNodes.Contains (child))
					{
						// Each join wraps the existing FROM text in parentheses, nesting as ((base
						// left join a ...) left join b ...), then recurses to add the child's own
						// columns and joins.
						FromClause.Insert (0, "(");
						FromClause.AppendFormat (" left join {0} as {1} on {1}.id = {2}.{3}", Format (selector.ActiveKey.DbQualifiedName), child.Name, node.Name, Format (selector.ColumnName));
						FromClause.Append (")");
						AppendJoins (child);
					}
				}
				else if (attribute is EntityRelation)
				{
					EntityRelation relation = attribute as EntityRelation;
					// A relation contributes two columns, its entity and id attributes, aliased
					// with entity and id suffixes.
					ColumnList.AppendFormat (",{0} as {1}", node.Name + "." + Format (relation.EntityAttributeName), node.Name + "_" + relation.Name + "entity");
					ColumnList.AppendFormat (",{0} as {1}", node.Name + "." + Format (relation.IdAttributeName), node.Name + "_" + relation.Name + "id");
				}
				else if (attribute is RowSelector)
				{
					RowSelector selector = attribute as RowSelector;
					ColumnList.AppendFormat (",{0} as {1}", node.Name + "." + Format (attribute.ColumnName), node.Name + "_" + attribute.Name);

					QueryNode child = node.FindChild (selector);

					if (child != null && !VisitedNodes.Contains (child))
					{
						FromClause.Insert (0, "(");
						FromClause.AppendFormat (" left join {0} as {1} on {1}.id = {2}.{3}", Format (selector.Entity3.DbQualifiedName), child.Name, node.Name, Format (selector.ColumnName));
						FromClause.Append (")");
						AppendJoins (child);
					}
				}
			}
		}
	}
}
