/*
 * Edits a three-state boolean with two radio buttons captioned "1" and "0", where neither button
 * checked means no value. CheckState builds a BooleanValue from both Checked flags and, when set,
 * checks one button or clears both. Each CheckedChanged from either button sets Modified and
 * raises Validated, so assigning CheckState in a way that changes a button also marks the control
 * dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary> 
	///		Summary description for BooleanControl.
	/// </summary>
	public class BooleanControl : System.Windows.Forms.UserControl, IPanelHost
	{
		public System.Windows.Forms.RadioButton TrueButton;
		public System.Windows.Forms.RadioButton FalseButton;

		public System.ComponentModel.Container Components = null;

		public bool Modified = false;

		public BooleanControl() {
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
				if (value.Value == null) {
					TrueButton.Checked = false;
					FalseButton.Checked = false;
				}
				else {
					// A non-null Value is cast to bool and the two buttons are set to opposite
					// states.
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
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (Components != null) {
					Components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		public void InitializeComponent() {
			this.TrueButton = new System.Windows.Forms.RadioButton();
			this.FalseButton = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// rbnTrue
			// 
			this.TrueButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.TrueButton.Location = new System.Drawing.Point(0, 8);
			this.TrueButton.Name = "rbnTrue";
			this.TrueButton.Size = new System.Drawing.Size(64, 16);
			this.TrueButton.TabIndex = 0;
			this.TrueButton.Text = "1";

			this.TrueButton.CheckedChanged += new System.EventHandler(this.OnTrueChecked);
			// 
			// rbnFalse
			// 
			this.FalseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.FalseButton.Location = new System.Drawing.Point(80, 8);
			this.FalseButton.Name = "rbnFalse";
			this.FalseButton.Size = new System.Drawing.Size(64, 16);
			this.FalseButton.TabIndex = 0;
			this.FalseButton.Text = "0";
			
			this.FalseButton.CheckedChanged += new System.EventHandler(this.OnFalseChecked);

			// 
			// BooleanControl
			// 
			this.Controls.Add(this.TrueButton);
			this.Controls.Add(this.FalseButton);
			this.DoubleBuffered = true;
			this.Name = "BooleanControl";
			this.Size = new System.Drawing.Size(152, 32);
			this.ResumeLayout(false);
		}

		///
		/// Event handlers
		/// 
		public void OnTrueChecked(object sender, System.EventArgs e) {
			// Runs on unchecking as well as checking, so switching from one button to the other
			// can raise Validated once per button.
			Modified = true;
			this.OnValidated(e);
		}

		public void OnFalseChecked(object sender, System.EventArgs e) {
			Modified = true;
			this.OnValidated(e);
		}
	}
}
