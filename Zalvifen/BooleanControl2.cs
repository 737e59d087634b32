/*
 * Edits a three-state boolean with two radio buttons, where neither being checked means no value.
 * Value reads both Checked flags into a BooleanValue. A CheckedChanged on either button marks the
 * control Modified and raises Validated, so the host learns of the edit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	public class BooleanControl2 : System.Windows.Forms.UserControl, IPanelHost
	{
		public System.Windows.Forms.RadioButton TrueRadio;
		public System.Windows.Forms.RadioButton FalseRadio;
		public System.ComponentModel.Container components = null;
		public bool ModifiedFlag = false;

		public BooleanControl2()
		{
			InitializeComponent();
		}

		public BooleanValue Value
		{
			get
			{
				return new BooleanValue(TrueRadio.Checked, FalseRadio.Checked);
			}
			// Assigning Checked raises CheckedChanged whenever the state changes, so setting Value
			// itself sets Modified to true. Reset Modified afterwards if a freshly loaded value
			// should count as unchanged.
			set
			{
				if (value.Value == null)
				{
					TrueRadio.Checked = false;
					FalseRadio.Checked = false;
				}
				else
				{
					bool b = (bool)value.Value;

					TrueRadio.Checked = b;
					FalseRadio.Checked = !b;
				}
			}
		}

		IDataHolder IPanelHost.PanelItem
		{
			get
			{
				return Value;
			}
		}

		UserControl IPanelHost.HostControl
		{
			get
			{
				return this;
			}
		}

		public bool Modified
		{
			get
			{
				return ModifiedFlag;
			}

			set
			{
				ModifiedFlag = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		public void InitializeComponent()
		{
			this.TrueRadio = new System.Windows.Forms.RadioButton();
			this.FalseRadio = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// rbnTrue
			// 
			this.TrueRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)));
			this.TrueRadio.Location = new System.Drawing.Point(0, 8);
			this.TrueRadio.Name = "rbnTrue";
			this.TrueRadio.Size = new System.Drawing.Size(64, 16);
			this.TrueRadio.TabIndex = 0;
			this.TrueRadio.Text = "1";
			this.TrueRadio.CheckedChanged += new System.EventHandler(this.TrueRadioChanged);
			// 
			// rbnFalse
			// 
			this.FalseRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)));
			this.FalseRadio.Location = new System.Drawing.Point(80, 8);
			this.FalseRadio.Name = "rbnFalse";
			this.FalseRadio.Size = new System.Drawing.Size(64, 16);
			this.FalseRadio.TabIndex = 0;
			this.FalseRadio.Text = "0";
			this.FalseRadio.CheckedChanged += new System.EventHandler(this.FalseRadioChanged);
			// 
			// BooleanControl
			// 
			this.Controls.Add(this.TrueRadio);
			this.Controls.Add(this.FalseRadio);
			this.DoubleBuffered = true;
			this.Name = "BooleanControl";
			this.Size = new System.Drawing.Size(152, 32);
			this.ResumeLayout(false);

		}

		public void TrueRadioChanged(object sender, System.EventArgs e)
		{
			Modified = true;
			this.OnValidated(e);
		}

		public void FalseRadioChanged(object sender, System.EventArgs e)
		{
			Modified = true;
			this.OnValidated(e);
		}
	}
}
