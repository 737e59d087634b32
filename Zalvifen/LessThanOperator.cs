/*
 * A "Less than" condition operator that is offered only for string, integer, decimal and datetime
 * attributes and builds a LessThanCondition from the attribute and value chosen in an editor
 * control.
 */
using System;

namespace Zalvifen
{
    public class LessThanOperator : AttributeBinder
    {
        public LessThanOperator() : base() 
        {
        }

        public override bool CanDelete(IRowCollection attribute)
        {            
            // Only the data kind of the last attribute in the chain decides; any other kind
            // returns false.
            switch (attribute.Last.DataKind)
            {
                case "string":
                case "integer":
                case "decimal":
                case "datetime":
                    return true;             
            }
            return false;
        }

        public override string AttributeName
        {
            // A fixed identifier string is returned for every instance.
            get { return "5f3e489f-bedc-4820-9629-32934c1d671c"; }
        }

        public override IFolderController ResolveTarget(BinaryConstraintControl control)
        {
            // The editor's current value is captured when this is called, so later edits do not
            // change the returned condition.
            return new LessThanCondition((IRowCollection)control.Attribute, control.ValueEditor.Value);
        }

        public override string ToString()
        {
            return "Less than";
        }
    }
}
