using System;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Lets the user pick one of an attribute's options from a drop-down list
	/// </summary>
	public class PicklistControl : UserControl, IPanelHost
	{
		/// <summary>
		/// The drop-down list holding the options
		/// </summary>
		public ComboBox ValueComboBox;

		/// <summary>
		/// The attribute whose options are listed
		/// </summary>
		public AttributeDef SourceEntity;

		/// <summary>
		/// The designer components
		/// </summary>
		public System.ComponentModel.Container Components = null;

		/// <summary>
		/// Indicates whether or not the selection has changed
		/// </summary>
		public bool DirtyFlag = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="PicklistControl"/> class.
		/// </summary>
		public PicklistControl()
		{
			// ValueComboBox does not exist until InitializeComponent runs, and every property
			// below uses it.
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the style of the drop-down list.
		/// </summary>
		public ComboBoxStyle DropStyle
		{
			get
			{
				return ValueComboBox.DropDownStyle;
			}
			set
			{
				ValueComboBox.DropDownStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the attribute whose options are listed.
		/// </summary>
		public AttributeDef Source
		{
			get
			{
				return SourceEntity;
			}
			set
			{
				// Setting Source to null throws on EnumSet after the field has already been set.
				SourceEntity = value;
				ValueComboBox.Items.Clear();
				foreach (AttributeMetadata option in SourceEntity.EnumSet)
					ValueComboBox.Items.Add(option);
			}
		}

		/// <summary>
		/// Gets or sets the selected option.
		/// </summary>
		public EnumValue Selected
		{
			get
			{
				// When nothing is selected, the wrapper is built around null rather than this
				// returning null.
				return new EnumValue((AttributeMetadata)ValueComboBox.SelectedItem);
			}
			set
			{
				// Selection is matched against the list items, so value.Option has to be one of
				// the objects added from EnumSet.
				ValueComboBox.SelectedItem = value.Option;
			}
		}

		UserControl IPanelHost.HostControl
		{
			get
			{
				return this;
			}
		}

		IDataHolder IPanelHost.PanelItem
		{
			get
			{
				return Selected;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the selection has changed.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return DirtyFlag;
			}
			set
			{
				DirtyFlag = value;
			}
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the child controls.
		/// </summary>
		public void InitializeComponent()
		{
			ValueComboBox = new ComboBox();
			SuspendLayout();
			ValueComboBox.Dock = DockStyle.Fill;
			ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			ValueComboBox.Location = new System.Drawing.Point(0, 0);
			ValueComboBox.Name = "cboValue";
			ValueComboBox.Size = new System.Drawing.Size(352, 21);
			ValueComboBox.TabIndex = 0;
			ValueComboBox.SelectedIndexChanged += new EventHandler(OnValueChanged);
			Controls.Add(ValueComboBox);
			Name = "PicklistControl";
			Size = new System.Drawing.Size(352, 25);
			ResumeLayout(false);
		}

		/// <summary>
		/// Marks the control as changed and raises the validated event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event data.</param>
		public void OnValueChanged(object sender, EventArgs e)
		{
			// Setting Source clears the items, which can change the selection and raise this
			// handler, so loading options alone can mark the control dirty.
			IsDirty = true;
			// A change of selection raises Validated instead of a change event of its own.
			OnValidated(e);
		}
	}
}
