/*
 * Builds a one-row query condition from three parts: an attribute combo box, an operator combo
 * box, and a value editor placed inside a panel. Picking an attribute rebuilds the operator list
 * from Operators and resets the value editor. Picking an operator calls its MoveTo with this
 * control and the chosen attribute. Painter turns the selected operator into a controller through
 * Resolve. Operators must be filled before an attribute is chosen, because the operator list is
 * rebuilt from it only at that moment.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
	/// <summary>
	/// The 3rd control of the Basic Query Control, 
	/// where user will enter the value to compare with.
	/// 
	/// Basically, it is a conglomeration of AttributeControl, OperatorComboBox and EditableValueControl
	/// </summary>
	public class BinaryConstraintControl : SelectableControlBase
    {
        public AttributeValueEditor ValueControl;
        public System.Windows.Forms.ComboBox OperatorComboBox;
        public FilteredComboBox AttributeComboBox;

		#region Fields
		public Panel ValuePanel;
		public List<IFolderOperations> Operators = new List<IFolderOperations>();
		#endregion

		#region GUI Methods
		public BinaryConstraintControl()
		{
			// InitializeComponent must run first, because it creates ValuePanel, which receives
			// the value editor below.
			InitializeComponent();

			ValueControl = new AttributeValueEditor();
   			ValueControl.Dock = System.Windows.Forms.DockStyle.Fill;
			ValueControl.EditorBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			ValueControl.Name = "attributeValue";
			ValueControl.TabIndex = 2;
			// Lookup requests from the value editor go to OpenValueEditor, which picks a finder by
			// the attribute's name.
			ValueControl.ItemSelected += new LookupEventHandler(this.OpenValueEditor);
			this.ValuePanel.Controls.Add((System.Windows.Forms.Control)(this.ValueControl));
		}

		public IContainer Components = null;
		protected override void Dispose(bool
			disposing)
		{
			// Components starts null, so it is disposed only if something has assigned it.
			if (disposing && (Components != null))
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void InitializeComponent()
		{
			this.OperatorComboBox = new System.Windows.Forms.ComboBox();
			this.AttributeComboBox = new FilteredComboBox();
			this.ValuePanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			this.OperatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.OperatorComboBox.FormattingEnabled = true;
			this.OperatorComboBox.Location = new System.Drawing.Point(155, 2);
			this.OperatorComboBox.Margin = new System.Windows.Forms.Padding(0);
			this.OperatorComboBox.Name = "cboOperator";
			this.OperatorComboBox.Size = new System.Drawing.Size(101, 21);
			this.OperatorComboBox.TabIndex = 1;
			this.OperatorComboBox.SelectedIndexChanged += new System.EventHandler(this.OnOperatorChanged);
			this.AttributeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AttributeComboBox.FormattingEnabled = true;
			this.AttributeComboBox.Location = new System.Drawing.Point(15, 2);
			this.AttributeComboBox.Margin = new System.Windows.Forms.Padding(0);
			this.AttributeComboBox.Name = "attributeComboBox";
			this.AttributeComboBox.Size = new System.Drawing.Size(137, 21);
			this.AttributeComboBox.TabIndex = 3;
			this.AttributeComboBox.SelectedIndexChanged += new System.EventHandler(this.PopulateOperators);
			this.ValuePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ValuePanel.Location = new System.Drawing.Point(260, 2);
			this.ValuePanel.Margin = new System.Windows.Forms.Padding(0);
			this.ValuePanel.Padding = new System.Windows.Forms.Padding(0);
			this.ValuePanel.AutoSize = true;
			this.ValuePanel.Name = "pnlValue";
			this.ValuePanel.Size = new System.Drawing.Size(144, 21);
			this.ValuePanel.TabIndex = 4;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ValuePanel);
			this.Controls.Add(this.AttributeComboBox);
			this.Controls.Add(this.OperatorComboBox);
			this.Name = "BinaryConstraintControl";
			this.Size = new System.Drawing.Size(405, 25);
			this.ResumeLayout(false);
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Entity Constraint
		{
			set
			{
				ITreeNode filter = new EntityFilter(value);
				AttributeComboBox.Filter = filter;
			}
			get
			{
				return AttributeComboBox.Entity;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override IFolderController Painter
		{
			get
			{
				// Any exception, including the one raised when no operator is selected, makes this
				// getter return null instead of propagating.
				try
				{
					IFolderOperations selectedOC =
						(IFolderOperations)this.OperatorComboBox.SelectedItem;
					return selectedOC.Resolve(this);
					
				}
				catch
				{
				}
				return null;
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<IFolderOperations> OperatorItems
		{
			get {return Operators;}
		}
		
		public AttributeValueEditor ValueEditor
		{
			get {return ValueControl;}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AttributeDef Attribute
		{
			set {this.AttributeComboBox.SelectedEntry = value;}
			get {return this.AttributeComboBox.SelectedEntry;}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFolderOperations SelectedOperator {
			set {OperatorComboBox.SelectedItem = value;}
			get {return (IFolderOperations)(OperatorComboBox.SelectedItem);}
		}

		public void PopulateOperators(object sender, EventArgs e)
		{
			// With no attribute selected the method returns before clearing, so the previous
			// operator items stay in the list.
			if (AttributeDef.IsSameAs(AttributeComboBox.SelectedEntry, 
				null))
				return;

			OperatorComboBox.Items.Clear();
			// Only operators whose CanDelete accepts the selected attribute are offered, and the
			// value editor is then reset with null arguments.
			foreach (IFolderOperations op in Operators)
				if (op.CanDelete(AttributeComboBox.SelectedEntry))
					OperatorComboBox.Items.Add(op);

			ValueControl.ShowAttributeEditor(null, null);
		}

		public void OpenValueEditor(AttributeDef attribute, ClosingArgs args)
		{
			// The attribute named folders gets the folder finder and every other attribute gets
			// the generic finder; both receive an empty controller array.
			if (attribute.Name == "folders")
			{
				FolderFinderForm folderFinder = new FolderFinderForm();
				folderFinder.SelectFolder(args, new IFolderController[0]);
			}
			else
			{
				FinderForm finder = new FinderForm();
				finder.ShowFor(attribute, args, new IFolderController[0]);
			}
		}

		public void OnOperatorChanged(object sender, EventArgs e)
		{
			if (this.SelectedOperator != null) this.SelectedOperator.MoveTo(this, 
				Attribute);
		}

		#endregion
    }
}
