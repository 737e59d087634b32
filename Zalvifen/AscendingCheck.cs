/*
 * Evaluates to true when its operands' values form a strictly increasing sequence for one item. It
 * yields false if any operand gives null or any pair fails to increase. Operands come directly as
 * providers or from an ExpressionDefinition's operand expressions, and the first operand's label
 * picks the comparison kind once.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
	public class AscendingCheck : IValueProvider
	{
		public List<IValueProvider> OperandList = new List<IValueProvider> ();

		public AscendingCheck ()
		{
		}

		public AscendingCheck (params IValueProvider [] parameters) : this ()
		{
			OperandList.AddRange (parameters);
		}

		public AscendingCheck (ExpressionDefinition parameter)
		{
			foreach (ExpressionDefinition operand in (IEnumerable) parameter.Operands)
				OperandList.Add (operand.Expression);
		}

		public string TypeName
		{
			get
			{
				return "boolean";
			}
		}

		string IValueProvider.Label
		{
			get
			{
				return TypeName;
			}
		}

		public List<IValueProvider> Operands
		{
			get
			{
				return OperandList;
			}
		}

		object IValueProvider.GetValue (DomainObject item)
		{
			return IsAscending (item);
		}

		public bool IsAscending (DomainObject item)
		{
			// With no operands there is nothing to compare, so the check holds.
			if (Operands.Count == 0)
				return true;

			// Only the first operand's label chooses the comparison. A label other than integer,
			// decimal or datetime runs no comparisons, so the result is true once every value is
			// non-null.
			string type = OperandList [0].Label;
			ArrayList values = new ArrayList ();

			foreach (IValueProvider operand in OperandList)
			{
				object value = operand.GetValue (item);

				if (value == null)
					return false;

				values.Add (value);
			}

			// Adjacent pairs must strictly increase: 1, 2, 2 fails at n = 1 because 2 >= 2.
			for (int n = 0; n < values.Count - 1; n ++)
			{
				switch (type)
				{
					case "integer":
						if (DataTypeUtil.ToInt32 (values [n]) >= DataTypeUtil.ToInt32 (values [n + 1]))
							return false;
						break;
					case "decimal":
						if (DataTypeUtil.ToDecimal (values [n]) >= DataTypeUtil.ToDecimal (values [n + 1]))
							return false;
						break;
					case "datetime":
						if (DataTypeUtil.ToDateTime (values [n]) >= DataTypeUtil.ToDateTime (values [n + 1]))
							return false;
						break;
				}
			}

			return true;
		}
	}
}
