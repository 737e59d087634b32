namespace Zalvifen {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Editor for a record reference: a link label shows the current value and a "..." button asks
	/// Selecting handlers for a new one. A confirmed selection updates the value, marks the control
	/// modified and raises Validated, while the Delete key clears it. Link clicks are forwarded to
	/// ValueLinkClicked handlers with the control as sender.
	/// </summary>
	public class LookupControl 
		: System.Windows.Forms.UserControl,IPanelHost {

		public ThemedLinkLabel ValueLink;
		public System.Windows.Forms.Button FindButton;
		/// <summary>
		/// Backing delegates for the custom events, kept as fields so the click handlers can test
		/// and invoke them directly.
		/// </summary>
		public System.EventHandler LinkClickedHandler;
		public LookupEventHandler SelectionHandler;
		public AttributeDef CurrentAttribute;
		public RecordReference CurrentValue;
		public System.ComponentModel.Container components    = null;
		public bool isModified = false;

		#region Essential Methods

		public LookupControl() {			
			InitializeComponent();
		}
		public event System.EventHandler ValueLinkClicked {
			add {
				LinkClickedHandler += value;
			}
			remove {
				LinkClickedHandler -= value;
			}
		}
		public event LookupEventHandler Selecting {
			add {
				SelectionHandler += value;
			}
			remove {
				SelectionHandler -= value;
			}
		}
		#endregion


		#region Property Methods
		public AttributeDef AttributeValue {
			get {return CurrentAttribute;}
			set { CurrentAttribute = value;}
		}
		public System.Windows.Forms.BorderStyle LinkBorderStyle { 
			get {
				return ValueLink.BorderStyle;
			} 
			set {
				ValueLink.BorderStyle = value;
			}
		}
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecordReference   Value {
			get {
				return CurrentValue;
			}
			set {
				CurrentValue = value;
				// The link text follows the value's ToString, so assigning null throws here.
				ValueLink.Text = value.ToString();
			}
		}
        IDataHolder IPanelHost.PanelItem {
            get { return Value; }
        }
        System.Windows.Forms.UserControl IPanelHost.HostControl {
            get { return this; }
        }

		public bool IsModified {
			get { return isModified;}
			set { isModified = value;}
		}
		public System.Drawing.ContentAlignment TextAlignment{
			get { return ValueLink.TextAlign;  }
			set { ValueLink.TextAlign = value; }
		}
		#endregion

		#region Cleanup
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent() {
			this.ValueLink = new ThemedLinkLabel();
			this.FindButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lnkValue
			// 
			this.ValueLink.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ValueLink.Location = new System.Drawing.Point(0, 0);
			this.ValueLink.Name = "lnkValue";
			this.ValueLink.Size = new System.Drawing.Size(480, 120);
			this.ValueLink.TabIndex = 0;
			this.ValueLink.Click += new System.EventHandler(this.OnValueClicked);
			this.ValueLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
			// 
			// btnFind
			// 
			this.FindButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.FindButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FindButton.Location = new System.Drawing.Point(488, 0);
			this.FindButton.Name = "btnFind";
			this.FindButton.Size = new System.Drawing.Size(32, 120);
			this.FindButton.TabIndex = 1;
			this.FindButton.Text = "...";
			this.FindButton.Click += new System.EventHandler(this.OnFindClicked);
			// 
			// LookupControl
			// 
			this.Controls.Add(this.FindButton);
			this.Controls.Add(this.ValueLink);
			this.Name = "LookupControl";
			this.Size = new System.Drawing.Size(520, 120);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		public void OnFindClicked(object sender, System.EventArgs e) {
			this.OnClick(e);
			// With no Selecting handler the button only raises Click.
			if (SelectionHandler != null) {
				ClosingArgs args = new ClosingArgs();
				// Handlers receive the bound attribute and fill Result or set Cancel on the args.
				SelectionHandler(AttributeValue, args);
				if (!args.Cancel) {
					Value = args.Result;
					this.IsModified = true;
					// This handler raises Validated only after a confirmed selection; clearing
					// with Delete does not raise it.
					this.OnValidated(e);
				}
			}
		}
		public void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if (LinkClickedHandler != null) LinkClickedHandler(this, e);
		}
		protected override void OnKeyUp(KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				// Delete sets a reference to no object rather than null, which the Value setter
				// could not take.
				Value = new RecordReference((DomainObject)null);
				isModified = true;
			}
			base.OnKeyUp (e);
		}
		public void OnValueClicked(object sender, System.EventArgs e) {
			this.OnClick(e);
		}
	}
}
