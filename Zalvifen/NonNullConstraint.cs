/*
 * Filter that rejects null values outright and passes every other value to the base Accepts.
 */
using System.Windows.Forms;

namespace Zalvifen
{
	public class NonNullConstraint : FilterBase2
	{
		public NonNullConstraint()
		{
		}
		
		public override bool Accepts(IRecordBinding record, object value)
		{
			if (value == null) return false;
			
			return base.Accepts(record, value);
		}
	}
}
