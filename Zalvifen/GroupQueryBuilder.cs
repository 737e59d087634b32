/*
 * Builds and runs a grouped count query. RunGroupQuery resets the builder, selects count(*) from
 * the plan's entity, binds ready conditions into the where clause and adds ordering terms.
 * AppendJoins2 then walks the query-node tree, left-joining linked tables and adding each grouped
 * column to both the select list and the group by. The SQL is logged, executed and loaded into a
 * DataTable. AppendJoins2 must run before the statement text is assembled, because groupBy and the
 * extra columns only exist after it.
 */
namespace Zalvifen {
  using System;
  using System.Text;
  using System.Data;

  public class GroupQueryBuilder : SqlQueryBuilder {
    public StringBuilder groupBy;

    public GroupQueryBuilder(DatabaseConnection da): base(da) { }

    /// <summary>
    /// Each new command also gets an empty group-by buffer, so repeated queries do not carry
    /// columns over.
    /// </summary>
    public override void CreateCommand() {
      base.CreateCommand();
      groupBy = new StringBuilder(1024);
    }

    public DataTable RunGroupQuery(QueryPlan plan) {
      CreateCommand();

      ColumnList.Append("count(*)");
      FromClause.AppendFormat("{0} as {1}", Format(plan.Definition.DbQualifiedName),
        plan.ContextName);

      // Conditions that are not ready are left out of the where clause entirely.
      foreach(IFolderController condition in plan.Conditions) if(condition.IsReady) condition.Bind(this, plan);

      foreach(SortCriterion sort in plan.OrderingItems) {
        QueryNode path = plan.Context.FindPath(sort.Attribute);
        if(sort.IsAscending) AppendOrderTerm("{0}", FormatWith(path.Name,
          sort.Attribute.Last));
        else AppendOrderTerm("{0} desc", FormatWith(path.Name,
          sort.Attribute.Last));
      }

      AppendJoins2(plan.Context);

      StringBuilder sb = new StringBuilder(2048);
      sb.AppendFormat("select {0} from {1}", ColumnList.ToString(),
        FromClause.ToString());
      if(Builder.Length > 0) sb.AppendFormat(" where {0}", Builder);
      if(groupBy.Length > 0) sb.AppendFormat(" group by {0}", groupBy);
      if(OrderByClause.Length > 0) sb.AppendFormat(" order by {0}", OrderByClause);

      Command.CommandText = sb.ToString();
      Log.Info(Command.CommandText);
      // The reader is disposed once Load has copied its rows into the table.
      using(IReaderWrapper reader = Connection.ReadCommand(Command)) {
        DataTable dmt = new DataTable("groupQuery");
        dmt.Load(reader);
        return dmt;
      };
    }

    /// <summary>
    /// Recursively adds joins and grouped columns for a query node; VisitedNodes marks each node so
    /// that a node reached twice is joined only once. A classified attribute becomes a selected
    /// column aliased node_attribute, e.g. attribute status on node t is selected as t_status. The
    /// same column goes into group by, since every column next to count(*) must be grouped.
    /// </summary>
    public void AppendJoins2(QueryNode node) {
      VisitedNodes[node] = true;
      foreach(AttributeDef gem in node.FilteredLinks) {
        if(gem is ClassifiedAttribute) {
          ColumnList.AppendFormat(",{0} as {1}",
            node.Name + "." + Format(gem.ColumnName),
            node.Name + "_" + gem.Name);
          //because aggregate query all use group level attributes,
          //the group by also has to contains this attributes
          if(groupBy.Length > 0) groupBy.Append(",");
          groupBy.AppendFormat("{0}", node.Name + "." +
            Format(gem.ColumnName));
        }
        else if(gem is BranchSelector) {
          BranchSelector seat = gem as BranchSelector;
          QueryNode child = node.FindChild(seat);
          if(!(child == null || VisitedNodes.Contains(child))) {
            // Prepending "(" and appending ")" nests the joins so each one wraps the previous from
            // clause; e.g. a as n0 becomes (a as n0 left join b as n1 on n1.id = n0.ref).
            FromClause.Insert(0, "(");
            FromClause.AppendFormat(" left join {0} as {1} on {1}.id = {2}.{3})",
              Format(seat.ActiveKey.DbQualifiedName), child.Name, node.Name, Format(seat.ColumnName));
            AppendJoins2(child);
          }
          //the failure of find top most QueryNode maybe caused by the
          //incompleted attribute information of db
          else if(child == null) {
            // When no child node exists, the foreign-key column itself is selected and grouped. If
            // the target entity has a name attribute, a throwaway node is also joined just to read
            // that name.
            ColumnList.AppendFormat(",{0} as {1}",
              node.Name + "." + Format(gem.ColumnName),
              node.Name + "_" + gem.Name);
            if(groupBy.Length > 0) groupBy.Append(",");
            groupBy.AppendFormat("{0}",
              node.Name + "." + Format(gem.ColumnName));

            if(AttributeDef.IsDifferentFrom(seat.ActiveKey.NameAttribute, null)) {//it's a fake link
              child = new QueryNode(seat.ActiveKey, new string[0]);
              child.AddLink(seat.ActiveKey.NameAttribute);
              FromClause.Insert(0, "(");
              FromClause.AppendFormat(" left join {0} as {1} on {1}.id = {2}.{3})",
                Format(seat.ActiveKey.DbQualifiedName), child.Name, node.Name, Format(seat.ColumnName));
              //no matter the other types are link or not
              AppendJoins2(child);
            }
          }
        }
        else if(gem is EntityRelation) continue;
        else if(gem is RowSelector) {//independent relation attribute
          // Handled the same way as a branch selector, except that Entity3 supplies the joined
          // table.
          RowSelector crp = gem as RowSelector;
          QueryNode child = node.FindChild(crp);
          if(!(child == null || VisitedNodes.Contains(child))) {
            FromClause.Insert(0, "(");
            FromClause.AppendFormat(" left join {0} as {1} on {1}.id = {2}.{3})",
              Format(crp.Entity3.DbQualifiedName), child.Name,
              node.Name, Format(crp.ColumnName));
            AppendJoins2(child);
          }
          //the failure of find top most QueryNode maybe caused by the
          //incompleted attribute information of db
          else if(child == null) {
            ColumnList.AppendFormat(",{0} as {1}",
              node.Name + "." + Format(gem.ColumnName),
              node.Name + "_" + gem.Name);
            if(groupBy.Length > 0) groupBy.Append(",");
            groupBy.AppendFormat("{0}",
              node.Name + "." + Format(gem.ColumnName));

            if(AttributeDef.IsDifferentFrom(crp.Entity3.NameAttribute, null)) {//it's a fake link
              child = new QueryNode(crp.Entity3, new string[0]);
              child.AddLink(crp.Entity3.NameAttribute);
              FromClause.Insert(0, "(");
              FromClause.AppendFormat(" left join {0} as {1} on {1}.id = {2}.{3})",
                Format(crp.Entity3.DbQualifiedName), child.Name,
                node.Name, Format(crp.ColumnName));
              //no matter the other types are link or not
              AppendJoins2(child);
            }
          }
        }
      }
    }
  }
}
