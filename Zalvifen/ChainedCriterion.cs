/*
 * Decides whether every criterion in a list yields the same value for a given item, and exposes
 * that yes/no result through the value-provider interface. Each value is converted to the type
 * named by the first criterion's label before comparison. The criteria come in from the
 * constructors, either directly or from an expression definition's operands.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Zalvifen;
using Zalvifen.Pim;
using System.Xml.Schema;

namespace Zalvifen
{
    public class ChainedCriterion : IValueProvider
    {
        public List<IValueProvider> Criteria = new List<IValueProvider>();

        public ChainedCriterion() { }

        public ChainedCriterion(params IValueProvider[] parameters) : this()
        {
            Criteria.AddRange(parameters);
        }

        /// <summary>
        /// Takes each operand's Expression in operand order, so the first operand sets the type
        /// used by Matches.
        /// </summary>
        public ChainedCriterion(ExpressionDefinition parameter)
        {
            foreach (ExpressionDefinition operand in parameter.Operands)
            {
                Criteria.Add(operand.Expression);
            }
        }

        public string TypeName
        {
            get { return "boolean"; }
        }
        string IValueProvider.Label { get { return TypeName; } }

        #region KnownExpressionTypes
        public List<IValueProvider> Items
        {
            get { return Criteria; }
        }
        #endregion

        object IValueProvider.GetValue(DomainObject item)
        {
            return Matches(item);
        }

        /// <summary>
        /// An empty list matches. A single criterion also matches, because the loop never runs.
        /// With values A, A, B the loop returns false at i = 2.
        /// </summary>
        public bool Matches(DomainObject item)
        {
            //check all the parameters of the type string and value string
            if (Criteria.Count == 0)
                return true;

            // The first criterion's label names the conversion type for every later value, so
            // reordering the criteria can change the result.
            string label = Criteria[0].Label;
            object objValue = DataTypeUtil.ConvertValue(label, Criteria[0].GetValue(item));
            for (int i = 1; i < Criteria.Count; i++)
            {
                object objToCompare = DataTypeUtil.ConvertValue(label, Criteria[i].GetValue(item));
                if (!DataTypeUtil.AreValuesEqual(label, objValue, objToCompare))
                    return false;
            }
            return true;
        }
    }
}
