/*
 * Describes one sort criterion of a query plan: the attribute path to order by, the sort direction
 * and an optional start value, and writes them out as an orderby XML element. The constructor
 * records all three and registers the path on the plan's context. The IListSource members expose
 * the attribute path as SourceList and the direction as IsLoaded.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Zalvifen
{
    public class SortCriterion : IListSource
    {
        public const string OrderByTag = "orderby";
        public const string AttributeTag = "attribute";
        public const string AscTag = "asc";
        public const string StartValueTag = "startvalue";

        public QueryPlan SourceQuery;

        /// <summary>
        /// Registers the attribute path on the query context so the sort column is available when
        /// the query runs.
        /// </summary>
        public SortCriterion(QueryPlan qp, IRowCollection compositeAttribute, bool sortingAsc)
        {
            SourceQuery = qp;
            AttributeDefinition = compositeAttribute;
            SortAscending = sortingAsc;
            // Creating a criterion changes the shared query context even if the criterion is never
            // written out.
            qp.Context.EnsurePath(compositeAttribute);
        }

        public QueryPlan Query { get { return SourceQuery; } }

        public IRowCollection AttributeDefinition = null;

        public IRowCollection Attribute { get { return AttributeDefinition; } }
        IRowCollection IListSource.SourceList { get { return Attribute; } }

        public bool SortAscending;

        public bool IsAscending { get { return SortAscending; } }
        /// <summary>
        /// IsLoaded returns the sort direction, so true means ascending.
        /// </summary>
        bool IListSource.IsLoaded { get { return IsAscending; } }

        public object StartValueData;

        public object StartValue
        {
            get { return StartValueData; }
            set { StartValueData = value; }
        }

        /// <summary>
        /// Writes e.g. &lt;orderby attribute="Name" asc="1"/&gt;; startvalue is emitted only when a
        /// start value is set.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(OrderByTag);
            // Only the path's Title is written to identify the attribute.
            writer.WriteAttributeString(AttributeTag, Attribute.Title);
            writer.WriteAttributeString(AscTag, IsAscending ? "1" : "0");
            // A null start value writes no startvalue attribute, so it looks the same as one that
            // was never set.
            if (StartValue != null) writer.WriteAttributeString(StartValueTag, DataTypeUtil.ToStringValue(StartValue));
            writer.WriteEndElement();
        }
    }
}
