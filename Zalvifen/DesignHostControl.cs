/*
 * Empty user control that serves as its own IPanelHost: it never reports a design lock, has no
 * panel item, and returns itself as the host control.
 */
using Zalvifen;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
	public class DesignHostControl : System.Windows.Forms.UserControl, IPanelHost
	{

		public bool IsDesignLocked
		{
			get { return false; }
			// Setting this has no effect, and the getter stays false.
			set { }
		}

		IDataHolder IPanelHost.PanelItem
		{
			get { return null; }
		}

		UserControl IPanelHost.HostControl
		{
			get { return this; }
		}
		public System.ComponentModel.IContainer Components = null;

		public DesignHostControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (((disposing) && ((Components) != (null))))
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DummyDesignControl";
			this.Size = new System.Drawing.Size(282, 46);
			this.ResumeLayout(false);
		}
	}

}
