/*
 * Operand contract used by BinaryTerm: per-record value, XML output, plan formatting, attribute
 * collection.
 */
using System.Collections.Generic;
namespace Zalvifen {
    public interface ITerm : IXmlWritable {
        string exprArgType { get; }
        object GetValue(DomainObject record);
        void Remove(QueryPlan plan);
        void CollectAttributes(List<IRowCollection> items);
        bool hasValue { get; }
        string Format(IStringFormatter formatter, QueryPlan plan);
    }
}
