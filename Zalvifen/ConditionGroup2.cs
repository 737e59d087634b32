/*
 * Boolean condition over a list of value providers that is true when their values, read from one
 * item, fall in strictly descending order. It reports its own type as boolean and can be built
 * from a list of providers or from an expression's operands.
 */
namespace Zalvifen { using System;
using System.Collections.Generic;
using System.Collections;

public class ConditionGroup2 : IValueProvider
{
    public List<IValueProvider> conditions = new List<IValueProvider>();

    public ConditionGroup2()
        : base()
    {
    }

    public ConditionGroup2(params IValueProvider[] parameters)
        : this()
    {
        conditions.AddRange(parameters);
    }

    public ConditionGroup2(ExpressionDefinition parameter)
    {
        foreach (ExpressionDefinition operand in parameter.Operands)
        {
            conditions.Add(operand.Expression);
        }
    }

    public string ValueType
    {
        get
        {
            return "boolean";
        }
    }
    string IValueProvider.Label { get { return ValueType; } }

    public List<IValueProvider> Conditions
    {
        get
        {
            return this.conditions;
        }
    }

    object IValueProvider.GetValue(DomainObject item)
    {
        return EvaluateOrdering(item);
    }

    /// <summary>
    /// An empty list gives true, and any null value gives false. The first provider's label picks
    /// the comparison type, and every value is converted with it. Example with integer: 5, 3, 1
    /// passes because 5 &gt; 3 and 3 &gt; 1, while 5, 5 gives false because 5 &lt;= 5.
    /// </summary>
    public bool EvaluateOrdering(DomainObject item)
    {
        if (conditions.Count == 0) return true;
        string valueLabel = conditions[0].Label;
        ArrayList temp = new ArrayList();
        foreach (IValueProvider condition in conditions)
        {
            object op = condition.GetValue(item);
            if (op == null) return false;
            temp.Add(op);
        }
        for (int i = 0; i < temp.Count - 1; i++)
        {
            // Labels other than integer, decimal and datetime match no case, so nothing is
            // compared and the result is true.
            switch (valueLabel)
            {
                case "integer":
                    if (DataTypeUtil.ToInt32(temp[i]) <= DataTypeUtil.ToInt32(temp[i + 1])) return false;
                    break;
                case "decimal":
                    if (DataTypeUtil.ToDecimal(temp[i]) <= DataTypeUtil.ToDecimal(temp[i + 1])) return false;
                    break;
                case "datetime":
                    if (DataTypeUtil.ToDateTime(temp[i]) <= DataTypeUtil.ToDateTime(temp[i + 1])) return false;
                    break;
            }
        }
        return true;
    }
}
}
