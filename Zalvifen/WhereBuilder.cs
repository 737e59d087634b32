/*
 * Builds the text of an SQL WHERE clause into a StringBuilder, adding command parameters for
 * values, with a stack of open groups tracking the parenthesised sets. Top-level terms are joined
 * with " and "; inside a group, terms are joined with the group's TypeName and counted through the
 * group's Order. CreateCommand must run first, because it creates the builder that every other
 * method appends to.
 */
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace Zalvifen
{
    //another implemetation by control graph structure
    //use composite pattern

    public abstract class WhereBuilder : DbCommandBase, IStringFormatter
    {
        // external state of SQL construction
        public StringBuilder Builder;
        // stack of logical operators to process
        public Stack<EntityBase> Groups = new Stack<EntityBase>();

        protected WhereBuilder(DatabaseConnection da) : base(da)
        {
        }

        // build the SQL WHERE clause
        public StringBuilder Clause
        {
            get { return Builder; }
        }

        // build a named parameter
        string IStringFormatter.FormatValue(string name, object value)
        {
            // The value becomes a command parameter, and only the parameter's name is placed in
            // the SQL text.
            IDataParameter parameter = AddParameter(name, value);
            return parameter.ParameterName;
        }

        public override void CreateCommand()
        {
            base.CreateCommand();
            Builder = new StringBuilder();
        }
        // separate successive terms with "and"
        public void AppendSeparator()
        {
            if (Groups.Count == 0)
            {
                // At top level, FormatAll("x=1") followed by FormatAll("y=2") gives the clause
                // "x=1 and y=2".
                if (Clause.Length > 0) Clause.Append(" and ");
            }
            else
            {
                EntityBase group = Groups.Peek();
                // The first term of a group gets no connector; each later term is preceded by the
                // group's TypeName with a space on each side. The opening parenthesis of a nested
                // group counts as a term of its parent.
                if (group.Order > 0)
                {
                    Clause.Append(" ");
                    Clause.Append(group.TypeName);
                    Clause.Append(" ");
                }
                ++group.Order;
            }
        }
        // construct a simple expression
        public void FormatAll(string format, params object[] args)
        {
            AppendSeparator();
            if (args.Length==0)
            {
                // With no arguments the text is appended as is, so braces in it are not read as
                // format placeholders.
                Clause.Append(format);
            }
            else
            {
                Clause.AppendFormat(format, args);
            }
        }
        // begin parentheses
        public void Trim()
        {
            AppendSeparator();
            Clause.Append("(");
            Groups.Push(new OrOperator());
        }
        // end parentheses
        public void Upper()
        {
            if (Groups.Count > 0)
            {
                EntityBase group = Groups.Pop();
                // An empty group is filled with "1=1" so the clause never contains "()". With no
                // open group, the call does nothing.
                if (group.Order == 0) Clause.Append("1=1");
                Clause.Append(")");
            }
        }
        // begin "and" set
        public void Lower()
        {
            AppendSeparator();
            Clause.Append("(");
            Groups.Push(new AndOperator());
        }
        // end "and" set
        public void Normalize()
        {
            Upper();
        }
    }
}
