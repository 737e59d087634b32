/*
 * Evaluates both child expressions against a domain object and returns whether the left's string
 * form contains the right's.
 */
using System;

namespace Zalvifen {
    /// <summary>
    /// Tests whether the string value of one expression contains that of another.
    /// </summary>
    public class ContainsCondition : IValueProvider {
        public IValueProvider LeftExpr;
        public IValueProvider RightExpr;
        public ContainsCondition() {
        }


        public ContainsCondition(IValueProvider leftExpr, IValueProvider rightExpr) {
            LeftExpr = leftExpr;
            RightExpr = rightExpr;
        }

        /// <summary>
        /// Reads the first two operands; a definition with fewer fails on indexing, and any extra
        /// operands are ignored.
        /// </summary>
        public ContainsCondition(ExpressionDefinition parameter) {
            // Should be two.
            LeftExpr = parameter.Operands[0].Expression;
            RightExpr = parameter.Operands[1].Expression;
        }
        public string ResultType {
            get {
                return "boolean";
            }
        }
        string IValueProvider.Label { get { return ResultType; } }
        public IValueProvider Left {
            get {
                return LeftExpr;
            }
        }
        public IValueProvider Right {
            get {
                return RightExpr;
            }
        }

        object IValueProvider.GetValue(DomainObject obj) {
            return Contains(obj);
        }

        public bool Contains(DomainObject obj) {
            object lValue = LeftExpr.GetValue(obj);
            string lString = DataTypeUtil.ToStringValue(lValue);
            object rValue = RightExpr.GetValue(obj);
            string rString = DataTypeUtil.ToStringValue(rValue);
            // Both sides are converted before this check, but a null raw value on either side
            // still yields false.
            if ((lValue == null) || (rValue == null)) return false;
            // The search is culture-sensitive and case-sensitive: "Hello" contains "ell" (index 1)
            // but not "ELL", and an empty right string matches any non-null left.
            return lString.IndexOf(rString) >= 0;
        }
    }
} // namespace Zalvifen
