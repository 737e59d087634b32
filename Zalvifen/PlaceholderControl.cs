/*
 * Blank user control that serves as an IPanelHost: it offers no panel item, hands back itself as
 * the host control and cannot be locked.
 */
namespace Zalvifen
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PlaceholderControl : UserControl, IPanelHost
    {
        public IContainer Components = null;

        public PlaceholderControl()
        {
            this.InitializeComponent();
        }

        IDataHolder IPanelHost.PanelItem
        {
            get
            {
                return null;
            }
        }

        UserControl IPanelHost.HostControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Reads false whatever is assigned, because the setter discards the value.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Disposes the component container only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.Components != null))
            {
                this.Components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DummyControl";
            this.Size = new Size(0x11a, 0x2e);
            this.ResumeLayout(false);
        }
    }
}
