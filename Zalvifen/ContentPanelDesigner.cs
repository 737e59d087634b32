/*
 * Lets the Windows Forms designer edit a CaptionedPanel's inner Content control directly;
 * Initialize casts the component, so any other component type throws.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Zalvifen
{
	internal class ContentPanelDesigner:ControlDesigner
	{
		#region designObject
		public ContentPanelDesigner(){
		}

		public override void Initialize(IComponent component) {
			base.Initialize(component);

			CaptionedPanel dv = (CaptionedPanel)component;
			this.EnableDesignMode(dv.Content , "ContentPanel");
		}
		#endregion
	}
}
