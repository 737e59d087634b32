/*
 * A constraint-group panel labelled AND whose Painter builds an AndFilter over the items currently
 * in its content panel.
 */
using System.ComponentModel;

namespace Zalvifen {
    public class AndGroup : ConstraintGroupPanel {
        public AndGroup() {
            Selector.Text = "AND";
            Selector.Visible = true;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IFolderController Painter {
            get {
                // The filter is built anew on each get, so it always reflects the current
                // children.
                var result = new AndFilter(ContentPanel.ChildItems);
                return result;
            }
        }
    }
}
