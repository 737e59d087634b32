/*
 * Edits a three-state boolean with two ClickFilterRadioButton buttons captioned "1" and "0".
 * CheckState reads both Checked flags into a BooleanValue; when assigned, it clears both buttons
 * for a null value or checks exactly one. Either button's CheckedChanged sets Dirty and raises
 * Validated, so an assignment through CheckState that changes a button also counts as an edit.
 * PanelItem returns the current CheckState and HostControl returns the control itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary> 
	///		Summary description for BooleanDesignControl.
	/// </summary>
	public class BooleanDesignControl : System.Windows.Forms.UserControl, IPanelHost
	{
		public ClickFilterRadioButton TrueButton;
		public ClickFilterRadioButton FalseButton;

		public System.ComponentModel.Container Components = null;

		public bool Modified = false;

		public BooleanDesignControl() {
			InitializeComponent();
		}

		/// 
		/// Get or Set data of the control.
		///
		public BooleanValue CheckState {
			get {
				return new BooleanValue(TrueButton.Checked, FalseButton.Checked);
			}
			set {
				// A null Value is the third state, shown with neither button checked.
				if (value.Value == null) {
					TrueButton.Checked = false;
					FalseButton.Checked = false;
				}
				else {
					bool bValue = (bool)value.Value;
					TrueButton.Checked = bValue;
					FalseButton.Checked = !bValue;
				}
			}
		}

		IDataHolder IPanelHost.PanelItem {
			get { return this.CheckState; }
		}
		UserControl IPanelHost.HostControl {
			get { return this; }
		}


		// Is content changed?
		public bool Dirty {
			get { return Modified; }
			set { Modified = value; }
		}

		/// 
		/// Clean up any resources being used.
		/// 
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		public void InitializeComponent()
		{
			this.TrueButton = new ClickFilterRadioButton();
			this.FalseButton = new ClickFilterRadioButton();
			this.SuspendLayout();
			// 
			// rbnTrue
			// 
			this.TrueButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left)));
			this.TrueButton.Location = new System.Drawing.Point(0, 8);
			this.TrueButton.Name = "rbnTrue";
			this.TrueButton.Size = new System.Drawing.Size(64, 16);
			this.TrueButton.TabIndex = 0;
			this.TrueButton.Text = "1";
			this.TrueButton.CheckedChanged += new System.EventHandler(this.OnTrueChecked);
			// 
			// rbnFalse
			// 
			this.FalseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left)));
			this.FalseButton.Location = new System.Drawing.Point(80, 8);
			this.FalseButton.Name = "rbnFalse";
			this.FalseButton.Size = new System.Drawing.Size(64, 16);
			this.FalseButton.TabIndex = 0;
			this.FalseButton.Text = "0";
			this.FalseButton.CheckedChanged += new System.EventHandler(this.OnFalseChecked);
			// 
			// BooleanDesignControl
			// 
			this.Controls.Add(this.TrueButton);
			this.Controls.Add(this.FalseButton);
			this.DoubleBuffered = true;
			this.Name = "BooleanDesignControl";
			this.Size = new System.Drawing.Size(152, 32);
			this.ResumeLayout(false);

		}
		#endregion
		/// 
		/// Event handlers
		/// 
		public void OnTrueChecked(object sender, System.EventArgs e) {
			// Goes through the Dirty property, which only stores into Modified.
			Dirty = true;
			this.OnValidated(e);
		}

		public void OnFalseChecked(object sender, System.EventArgs e) {
			Dirty = true;
			this.OnValidated(e);
		}
	}
}
