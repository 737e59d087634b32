/*
 * Left-docked caption panel for editing filter conditions: a column of buttons beside a scrolling
 * area that holds a selectable group of condition controls. Each IFilterSource in MenuItems
 * becomes an entry in the Add Conditions drop-down when the control loads, and picking one creates
 * a condition control, adds it to the group and marks the designer dirty. Assigning Conditions
 * rebuilds the group from existing conditions by asking every filter source whether it matches. A
 * header click removes the group's selected item, and MarkClean clears both the group and the
 * dirty flag.
 */
namespace Zalvifen
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using System;


	public class ConstraintDesigner : CaptionPanel
	{
		/// <summary>
		/// Backing field for Model; this class only stores and returns it.
		/// </summary>
		public Entity				currentModel;
		public SelectablePanel		ConstraintGroup;
		public Panel				ContentPanel;
		public Panel				ButtonPanel;
		public SplitButton			AddConditionsButton;
		public Button				ApplyFilterButton;
		public SplitButton			SaveFilterButton;
		/// <summary>
		/// Set when a condition is added or removed through this designer and, within this class,
		/// cleared only by MarkClean; assigning Conditions leaves it unchanged.
		/// </summary>
		public bool					isDirty = false;
		/// <summary>
		/// Filter sources for the Add Conditions menu and for matching assigned conditions; only
		/// sources present when OnLoad runs get menu entries.
		/// </summary>
		public List<IFilterSource>			menuItems = new List<IFilterSource>();
		/// <summary>
		/// Created in InitializeComponent8 and disposed in Dispose; nothing is added to it here.
		/// </summary>
		public  IContainer components= null;

		public ConstraintDesigner() : base(DockStyle.Left)
		{
			Caption.Width = 16;
			Caption.BorderStyle = BorderStyle.FixedSingle;

			// This call is required by the Windows Form Designer.
			InitializeComponent8();

			// These run after InitializeComponent8 and override its layout: the group's designer
			// height of 24 becomes 25, the same value used as the scroll step below.
			this.ConstraintGroup.Height = 25;
			this.ConstraintGroup.Margin = System.Windows.Forms.Padding.Empty;
			this.ConstraintGroup.Padding = System.Windows.Forms.Padding.Empty;

			// The group auto-sizes downward, so the content area scrolls once it grows taller than
			// the visible height.
			this.ContentPanel.AutoScroll = true;
			this.ContentPanel.VerticalScroll.SmallChange = 25;
			this.ContentPanel.Padding = new Padding(3, 3, 3, 3);
			this.ContentPanel.Margin = System.Windows.Forms.Padding.Empty;

		}

		public bool IsChanged
		{
			get
			{
				return isDirty;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Entity Model
		{
			get { return currentModel; }
			set { currentModel = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ConstraintList Conditions
		{
			get { return ConstraintGroup.ChildItems; }
			set
			{
				// Clearing first means null leaves the group empty and any list replaces, rather
				// than appends to, the current controls.
				ConstraintGroup.ClearItems();

				if (value == null)
					return;

				foreach (IFolderController infoConstraint in (IEnumerable<IFolderController>)value)
				{
					// Every matching source adds its own control, so a condition matched by two
					// sources appears twice and one matched by none is skipped.
					foreach (IFilterSource cqpd in menuItems)
					{
						if (cqpd.Matches(infoConstraint))
						{
							SelectableControlBase control = cqpd.ApplyFilter(infoConstraint);


							ConstraintGroup.AddItem(control);
							// Hooks header clicks so rebuilt controls can be removed like ones
							// added from the menu.
							RegisterControl(control);
						}
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public List<IFilterSource> MenuItems
		{
			get { return menuItems; }
		}
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			
			// A new menu is built on each load from MenuItems as it stands then.
			this.AddConditionsButton.ContextMenuStrip = new ContextMenuStrip();
			

			foreach (IFilterSource component in this.MenuItems)
			{
				Image img = null;

				// Each entry keeps its source so HandleMenuItemClick can read it back through
				// MenuProvider; every entry is given a null image.
				ToolStripItem item = new ProviderMenuItem(component, img, HandleMenuItemClick);
				AddConditionsButton.ContextMenuStrip.Items.Add(item);
			}
		}

		public void MarkClean()
		{
			isDirty = false;
			ConstraintGroup.ClearItems();
		}

		/// <summary>
		/// Header-click handler hooked by RegisterControl; it ignores the sender and removes
		/// whatever item the group currently reports as selected.
		/// </summary>
		public void HandleMouseDown(object sender, MouseEventArgs e)
		{
			ConstraintGroup.RemoveSelected();
			isDirty = true;
		}

		/// <summary>
		/// Recurses through group panels, hooking each selector header and then every child in its
		/// content, so nested groups at any depth respond; a plain control gets only its own header
		/// hooked. Calling this twice for one control subscribes the handler twice.
		/// </summary>
		public void RegisterControl(SelectableControlBase cc)
		{
			ConstraintGroupPanel group = cc as ConstraintGroupPanel;

			if (group != null)
			{
				group.Selector.HeaderClicked += new MouseEventHandler(HandleMouseDown);

				// Every child in Content must be a SelectableControlBase, or the foreach cast
				// throws.
				foreach (SelectableControlBase child in group.Content.Controls)
					RegisterControl(child);
			}
			else
			{
				HeaderBar header = cc;

				if (header != null)
					header.HeaderClicked += new MouseEventHandler(HandleMouseDown);
			}
		}

		/// <summary>
		/// Hooks the new control's header, repaints the previously selected item, then adds,
		/// focuses and marks dirty.
		/// </summary>
		public void SelectControl(SelectableControlBase cnstrnt)
		{
			RegisterControl(cnstrnt);

			// Skipped when nothing is selected yet.
			if (ConstraintGroup.Selected != null)
				ConstraintGroup.Selected.Invalidate();

			ConstraintGroup.AddItem(cnstrnt);

			cnstrnt.Focus();

			isDirty = true;
		}

		public void HandleMenuItemClick(object sender, EventArgs e)
		{
			ProviderMenuItem item = sender as ProviderMenuItem;

			// Clicks from anything other than a ProviderMenuItem are ignored.
			if (item == null)
				return;

			IFilterSource control = item.MenuProvider;
			// Each click asks the source for a new control, so picking the same entry twice adds
			// two conditions.
			SelectableControlBase cnstrnt = control.CreateFilter();

			SelectControl(cnstrnt);
		}

		public void HandleButtonPanelClick(object sender, EventArgs e)
		{
			// A click on empty space in the button column clears the group's selection.
			this.ConstraintGroup.Selected = null;
		}
		#region Windows Forms Implementations

		protected override void Dispose(bool disposing)
		{
			// components is disposed only on explicit disposal, not when called from the
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out all child controls; the constructor's later settings depend on the
		/// fields assigned here.
		/// </summary>
		public  void InitializeComponent8()
		{
			components=new Container();
			ContentPanel = new Panel();
			ConstraintGroup = new SelectablePanel();
			ButtonPanel = new Panel();
			this.ApplyFilterButton = new Button();
			SaveFilterButton = new SplitButton();
			AddConditionsButton = new SplitButton();
			// Layout stays suspended while properties are set and resumes at the end, so it is
			// computed once.
			ContentPanel.SuspendLayout();
			this.ButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// CaptionBar
			// 
			CaptionBar.Dock = System.Windows.Forms.DockStyle.Left;
			// Caption column at x = 1, 16 wide; the button panel starts at 17 = 1 + 16 and is 120
			// wide, so the content panel starts at 137 = 17 + 120.
			CaptionBar.Location = new System.Drawing.Point(1, 1);
			CaptionBar.Size = new System.Drawing.Size(16, 322);
			// 
			// ContentPanel
			// 
			ContentPanel.Controls.Add(ConstraintGroup);
			ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			ContentPanel.Location = new System.Drawing.Point(137, 1);
			ContentPanel.Name = "panel";
			ContentPanel.Size = new System.Drawing.Size(283, 322);
			ContentPanel.TabIndex = 2;
			// 
			// ConstraintGroup
			// 
			ConstraintGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
			| System.Windows.Forms.AnchorStyles.Right;
			// Anchored top, left and right with auto-size, the group stretches to the content
			// width and grows only downward.
			ConstraintGroup.AutoSize = true;
			ConstraintGroup.BackColor = Color.Transparent;
			ConstraintGroup.Location = new System.Drawing.Point(0, 0);
			ConstraintGroup.Name = "constraintGroup";
			ConstraintGroup.Size = new System.Drawing.Size(279, 24);
			ConstraintGroup.TabIndex = 1;
			// 
			// ButtonPanel
			// 
			ButtonPanel.BackColor = SystemColors.ButtonHighlight;
			ButtonPanel.Controls.Add(this.ApplyFilterButton);
			ButtonPanel.Controls.Add(this.SaveFilterButton);
			ButtonPanel.Controls.Add(AddConditionsButton);
			ButtonPanel.Dock = System.Windows.Forms.DockStyle.Left;
			ButtonPanel.Location = new System.Drawing.Point(17, 1);
			ButtonPanel.Name = "btnPanel";
			ButtonPanel.Size = new System.Drawing.Size(120, 322);
			ButtonPanel.TabIndex = 2;
			ButtonPanel.Click += new EventHandler(HandleButtonPanelClick);
			// 
			// ApplyFilterButton
			// 
			this.ApplyFilterButton.Location = new Point(5, 79);
			this.ApplyFilterButton.Name = "btnApplyFilter";
			this.ApplyFilterButton.Size = new Size(110, 23);
			this.ApplyFilterButton.TabIndex = 2;
			this.ApplyFilterButton.Text = "Apply Filter";
			this.ApplyFilterButton.UseVisualStyleBackColor = true;
			// 
			// SaveFilterButton
			// 
			this.SaveFilterButton.CalculateSplitRect = true;
			this.SaveFilterButton.ClickedImageKey = "Clicked";
			this.SaveFilterButton.DisabledImageKey = "Disabled";
			this.SaveFilterButton.FocusedImageKey = "Focused";
			this.SaveFilterButton.HoverImageKey = "Hover";
			this.SaveFilterButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.SaveFilterButton.ImageKey = "Normal";
			// Buttons are stacked at y = 21, 50 and 79, each 23 high with 6 pixels between: Add
			// Conditions, Save Filter, Apply Filter.
			this.SaveFilterButton.Location = new Point(5, 50);
			this.SaveFilterButton.Name = "btnSave";
			this.SaveFilterButton.NormalImageKey = "Normal";
			this.SaveFilterButton.Size = new Size(110, 23);
			this.SaveFilterButton.TabIndex = 2;
			this.SaveFilterButton.Text = "Save Filter";
			this.SaveFilterButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.SaveFilterButton.UseVisualStyleBackColor = true;
			// 
			// AddConditionsButton
			// 
			AddConditionsButton.AlwaysShowDropDown = true;
			AddConditionsButton.CalculateSplitRect = true;
			AddConditionsButton.ClickedImageKey = "Clicked";
			AddConditionsButton.DisabledImageKey = "Disabled";
			AddConditionsButton.FocusedImageKey = "Focused";
			AddConditionsButton.HoverImageKey = "Hover";
			AddConditionsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			AddConditionsButton.ImageKey = "Normal";
			AddConditionsButton.Location = new Point(5, 21);
			AddConditionsButton.Name = "btnAddConstraints";
			AddConditionsButton.NormalImageKey = "Normal";
			AddConditionsButton.Size = new Size(110, 23);
			AddConditionsButton.TabIndex = 0;
			AddConditionsButton.Text = "Add Conditions";
			AddConditionsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			AddConditionsButton.UseVisualStyleBackColor = true;
			// 
			// ConstraintDesigner
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(ContentPanel);
			Controls.Add(ButtonPanel);
			Name = "ConstraintDesigner";
			Size = new System.Drawing.Size(421, 324);
			// Each call moves a control to index 0, leaving content, buttons, caption in that
			// order; docking runs from the last index back, so the caption and button column claim
			// the left edge before the content fills the rest.
			Controls.SetChildIndex(this.CaptionBar, 0);
			Controls.SetChildIndex(ButtonPanel, 0);
			Controls.SetChildIndex(ContentPanel, 0);
			ContentPanel.ResumeLayout(false);
			// ResumeLayout(false) skips the pending layout, so the content panel is laid out
			// explicitly.
			ContentPanel.PerformLayout();
			ButtonPanel.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		
	}
}
