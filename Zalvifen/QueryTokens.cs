/*
 * String tokens naming the parts of a query: value sources, change-state tests, comparisons, null
 * checks, logical connectives and date and containment operators.
 */
using System.Data.Common;



namespace Zalvifen
{
    public class QueryTokens
    {
        public const string Root = "root";
        public const string StaticValue = "staticvalue";
        public const string StaticObject = "staticobject";
        public const string PropertyValue = "propertyvalue";
        public const string SelfValue = "selfvalue";
        /// <summary>
        /// Tests on an object's change state: any change, creation, update or deletion.
        /// </summary>
        public const string IsChanged = "ischanged";
        public const string IsCreated = "iscreated";
        public const string IsUpdated = "isupdated";
        public const string IsDeleted = "isdeleted";
        /// <summary>
        /// Comparison operators: equal, not equal, greater, greater or equal, less, less or equal.
        /// </summary>
        public const string Eq = "eq";
        public const string Ne = "ne";
        public const string Gt = "gt";
        public const string Ge = "ge";
        public const string Lt = "lt";
        public const string Le = "le";
        public const string Null = "null";
        public const string IsNull = "isnull";
        public const string And = "and";
        public const string Or = "or";
        public const string Not = "not";
        public const string Date = "date";
        public const string Contain = "contain";
    }

}
