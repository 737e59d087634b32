/*
 * Date filter that, for a control's attribute, builds an AND of a greater-or-equal test against
 * RelativeDate(0, -7) and a less-or-equal test against RelativeDate(0, 0); both bounds are
 * inclusive.
 */
using System;
using System.Windows.Forms;
using System.Web;

namespace Zalvifen
{
    public class Last7DaysPeriod : DateTimeFilterBase
    {
        public Last7DaysPeriod()
            : base()
        {
        }

        public override string AttributeName
        {
            get
            {
                return "db5ee82c-c42d-4711-9fb9-426541fc2f35";
            }
        }

        /// <summary>
        /// Each call builds new condition objects, keyed by the attribute's Key.
        /// </summary>
        public override IFolderController ResolveTarget(BinaryConstraintControl control)
        {
            IRowCollection c = control.Attribute;

            IFolderController[] di = new IFolderController[]{
                new GreaterOrEqualCondition(c.Key, new EntityAttributeField(c), new RelativeDate(0, -7)),
                new LessOrEqualCondition(c.Key, new EntityAttributeField(c), new RelativeDate(0, 0))
            };

            return new AndFilter(di);
        }

        public override string ToString()
        {
            return " in Last 7 Days";
        }
    }
}
