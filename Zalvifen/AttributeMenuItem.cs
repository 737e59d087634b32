/*
 * Menu item that shows an attribute's Caption as its text and keeps the attribute in Source, also
 * readable through SourceAttribute.
 */
namespace Zalvifen
{
    using System.Windows.Forms;

    public class AttributeMenuItem : System.Windows.Forms.ToolStripMenuItem
    {
        public AttributeDef   Source;

        public AttributeMenuItem(AttributeDef attribute)
        {
            Source  = attribute;
            this.Text = attribute.Caption;
        }

        public AttributeDef SourceAttribute
        {
            get { return Source;}
        }
    }
}
