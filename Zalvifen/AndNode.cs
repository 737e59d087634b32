/*
 * Combines value providers into a logical AND typed "boolean": GetValue checks the children in
 * list order and yields true only when each child's value converts to true.
 */
namespace Zalvifen
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

   

    public class AndNode : IValueProvider
    {
        public List<IValueProvider> Children = new List<IValueProvider>();

        public AndNode(params IValueProvider[] parameters)
        {
            this.Children.AddRange(parameters);
        }

        /// <summary>
        /// Adds the Expression of each operand in operand order.
        /// </summary>
        public AndNode(ExpressionDefinition parameter)
        {
            foreach (ExpressionDefinition element in parameter.Operands)
            {
                this.Children.Add(element.Expression);
            }
        }

        public string TypeName
        {
            get
            {
                return "boolean";
            }
        }
        string IValueProvider.Label { get { return TypeName; } }

        public List<IValueProvider> ChildList
        {
            get
            {
                return this.Children;
            }
        }
        object IValueProvider.GetValue(DomainObject essence)
        {
            return this.EvaluateAll(essence);
        }

        public bool EvaluateAll(DomainObject essence)
        {
            // Stops at the first child whose value DataTypeUtil.ToBooleanOrDefault, given default
            // false, does not turn into true, so later children are not evaluated; with no
            // children the result is true.
            foreach (IValueProvider predicate in this.Children)
            {
                if (!DataTypeUtil.ToBooleanOrDefault(predicate.GetValue(essence), false))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
