/*
 * Shows a record reference as text in a link-style control, with a "..." find button docked to the
 * right, and exposes the reference to panels through IPanelHost. Pressing Delete replaces the
 * reference with one built from a null DomainObject and sets the Cleared flag, which stays set
 * until a caller changes Cleared.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	public class LookupEditor : System.Windows.Forms.UserControl, IPanelHost
	{
		public ClickFilterControl ValueLink;
		public ButtonWithoutFocus FindButton;
		public RecordReference lookup;
		
		public System.ComponentModel.Container Components = null;
		public bool IsCleared = false;

		public LookupEditor ()
		{
			this.InitializeComponent ();
		}

		public RecordReference Lookup
		{
			get
			{
				return lookup;
			}
			set
			{
				// The value must be non-null, since its text is shown at once.
				lookup = value;
				ValueLink.Text = value.ToString ();
			}
		}
		
		//
		// IPanelHost
		
		IDataHolder IPanelHost.PanelItem
		{
			get
			{
				return Lookup;
			}
		}
		
		System.Windows.Forms.UserControl IPanelHost.HostControl
		{
			get
			{
				return this;
			}
		}
		
		public bool Cleared
		{
			get
			{
				return IsCleared;
			}
			set
			{
				IsCleared = value;
			}
		}

		public BorderStyle Border
		{
			get
			{
				return ValueLink.BorderStyle;
			}

			set
			{
				ValueLink.BorderStyle = value;
			}
		}

		public System.Drawing.ContentAlignment TextAlignment
		{
			get
			{
				return ValueLink.TextAlign ;
			}

			set
			{
				ValueLink.TextAlign = value ;
			}
		}
							
		/// <summary>
		/// Disposes the designer container only on explicit disposal, before the base cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent()
		{
			this.ValueLink = new ClickFilterControl();
			this.FindButton = new ButtonWithoutFocus();
			this.SuspendLayout();
			// 
			// ValueLink
			// 
			this.ValueLink.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ValueLink.Location = new System.Drawing.Point(0, 0);
			this.ValueLink.Name = "lnkValue";
			this.ValueLink.Size = new System.Drawing.Size(480, 120);
			this.ValueLink.TabIndex = 0;
			// 
			// FindButton
			// 
			this.FindButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FindButton.Dock = DockStyle.Right;
			this.FindButton.Location = new System.Drawing.Point(488, 0);
			this.FindButton.Name = "btnFind";
			this.FindButton.Size = new System.Drawing.Size(32, 120);
			this.FindButton.TabIndex = 1;
			this.FindButton.Text = "...";
			// 
			// LookupEditor
			// 
			this.Controls.Add(this.FindButton);
			this.Controls.Add(this.ValueLink);
			this.Name = "LookupDesignControl";
			this.Size = new System.Drawing.Size(520, 120);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Delete is handled on key release, and the base OnKeyUp still runs afterwards.
		/// </summary>
		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				this.Lookup = new RecordReference((DomainObject) null);
				this.IsCleared = true;
			}
			
			base.OnKeyUp(e);
		}
	}
}
