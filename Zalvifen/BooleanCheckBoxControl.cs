using System;
using System.Windows.Forms;
using System.Drawing;
namespace Zalvifen {
	/// <summary>
	/// Edits a three-state boolean with a single check box that fills the control, and exposes the
	/// value to an IPanelHost.
	/// </summary>
	public class BooleanCheckBoxControl: UserControl, IPanelHost {
		public CheckBox Checkbox;
		public System.ComponentModel.Container Components= null;
		public bool Changed= false;
		public BooleanCheckBoxControl(){
			InitializeComponent();
		}
		public BooleanValue Value{
			// Public property.
			get {
				// The indeterminate state gives false for both arguments.
				return new BooleanValue( Checkbox.CheckState == CheckState.Checked,
						Checkbox.CheckState == CheckState.Unchecked);
			}
			set {
				// A null Value shows the indeterminate state.
				if ( value.Value == null)
				   Checkbox.CheckState= CheckState.Indeterminate;
				else {
					bool isChecked=( bool) value.Value;
					Checkbox.CheckState= isChecked? CheckState.Checked: CheckState.Unchecked;
				}
			}
		}
		IDataHolder IPanelHost.PanelItem{
			get { return Value;}
		}
		UserControl IPanelHost.HostControl{
			get { return this;}
		}
		public bool IsChanged{
			// Public property.
			get { return Changed;}
			set { Changed= value;}
		}
		protected override void Dispose( bool disposing){
			bool skip = !disposing;
			if( !skip){
				skip= Components != null;
				if( skip){
					Components.Dispose();
				}
			}
			base.Dispose( disposing);
		}
		public void InitializeComponent(){
			Checkbox= new CheckBox();
			this.SuspendLayout();
			//
			// cbxBoolean
			//
			Checkbox.Anchor = System.Windows.Forms.AnchorStyles.Top |System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Left;
			Checkbox.Location = new System.Drawing.Point(0, 8);
			Checkbox.Name = "cbxBoolean";
			Checkbox.Dock= DockStyle.Fill;
			Checkbox.TabIndex = 0;
			Checkbox.Text = "";
			Checkbox.CheckStateChanged += new System.EventHandler(this.OnCheckStateChanged);
			this.Controls.Add(this.Checkbox);
			// Make the control double buffered.
			this.DoubleBuffered = true;
			this.Name = "BooleanCheckBoxControl";
			this.Size = new System.Drawing.Size(152, 32);
			this.ResumeLayout(false);
		}
		public void OnCheckStateChanged( object sender, EventArgs e){
			// Any change to the check state sets the flag, including one made through the Value
			// setter, and nothing here clears it.
			IsChanged= true;
		}
	}
}
