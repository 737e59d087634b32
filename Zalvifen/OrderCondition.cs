/*
 * Boolean value that tells whether its operands, evaluated on one item, are in non-decreasing
 * order. The first operand's Label picks the comparison type for every pair.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
    public class OrderCondition : IValueProvider
    {
        public List<IValueProvider> OperandList = new List<IValueProvider>();

        public OrderCondition()
        {
        }

        public OrderCondition(params IValueProvider[] parameters)
            : this()
        {
            this.OperandList.AddRange(parameters);
        }

        /// <summary>
        /// Takes each operand's Expression. The list field is initialised even though this
        /// constructor does not chain to the parameterless one.
        /// </summary>
        public OrderCondition(ExpressionDefinition parameter)
        {
            foreach (ExpressionDefinition c in parameter.Operands)
            {
                this.OperandList.Add(c.Expression);
            }
        }

        public string DataType
        {
            get { return "boolean"; }
        }
        string IValueProvider.Label { get { return DataType; } }

        public List<IValueProvider> Operands
        {
            get
            {
                return this.OperandList;
            }
        }

        object IValueProvider.GetValue(DomainObject item)
        {
            return this.IsAscending(item);
        }

        public bool IsAscending(DomainObject item)
        {
            // No operands means true, and any operand that yields null means false.
            if (this.Operands.Count == 0) return true;
            string c = this.OperandList[0].Label;
            ArrayList d = new ArrayList();
            foreach (IValueProvider e in this.OperandList)
            {
                object f = (e as IValueProvider).GetValue(item);
                if (f == null) return false;
                d.Add((e as IValueProvider).GetValue(item));
            }

            // Compares neighbours. Integer values 1, 3, 3 give true, while 1, 4, 2 fail at 4 > 2
            // and give false. Decimal and datetime pairs fail the same way when the left value is
            // larger. A label other than these three skips every check, so the result is true.
            for (int g = 0; g < d.Count - 1; g++)
            {
                string k = c;
                if (k != null)
                {
                    switch (k)
                    {
                        case "integer":
                            if (DataTypeUtil.ToInt32(d[g]) > DataTypeUtil.ToInt32(d[g + 1]))
                                return false;
                            break;
                        case "decimal":
                            if (DataTypeUtil.ToDecimal(d[g]) <= DataTypeUtil.ToDecimal(d[g + 1]))
                                continue;
                            return false;
                        case "datetime":
                            if (DataTypeUtil.ToDateTime(d[g]) <= DataTypeUtil.ToDateTime(d[g + 1]))
                                continue;
                            return false;
                    }
                }
            }

            return true;
        }
    }
}
