/*
 * A WinForms search bar that lays out a label, a combo box of saved searches from Source with free
 * text entry, a find button and an expand button in one table row. Mode tracks the state: Idle
 * while text is typed, Active after a free-text search, and Closed after a saved search is picked.
 * Each search action refills SelectedList, either with one OR of contains terms built from the
 * text or with the saved search's own filters, and then raises SearchRequested. Expanding disables
 * text entry and raises SelectionChanged instead.
 */
#region Using directives

using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


#endregion
namespace Zalvifen
{
	/// <summary>
	/// Summary description for SearchBox.
	/// </summary>
	public class SearchBox : UserControl
	{
		public ViewDefinition Source = null;
		public ConstraintList SelectedList = new ConstraintList();
		public JobState Mode = JobState.Idle;
		public bool ExpandedFlag = false;

		public System.ComponentModel.IContainer components = null;

		public SearchBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			
			ToolTips = new ToolTip();
			ToolTips.SetToolTip(this.FindButton, "Search");
			ToolTips.SetToolTip(this.ExpandButton, "Open Editor");
			
			DoubleBuffered = true;

		}

		public bool Expanded
		{
			get
			{
				return ExpandedFlag;
			}

			set
			{
				// Returning early when nothing changes means SelectionChanged fires only on a real
				// toggle.
				if( ExpandedFlag == value )
					return;
				
				ExpandedFlag = value;

				if( ExpandedFlag )
				{
					this.SearchCombo.Enabled = false;
					this.FindButton.Enabled = false;

					this.ExpandButton.Image = Pim.Properties.Resources.collapse;

					// Typed text that has not been searched yet becomes the selected constraint,
					// so the editor opens on it; a blank box or a mode other than Idle leaves the
					// list as it is.
					if( this.Mode == JobState.Idle && ! this.SearchCombo.Text.Trim().Equals("") )
					{
						SelectedList.Clear();
						SelectedList.Add( this.BuildFilter() );
					}
				}
				else
				{
					this.SearchCombo.Enabled = true;
					this.FindButton.Enabled = true;
					this.ExpandButton.Image = Pim.Properties.Resources.expand;
				}

				this.OnSelectionChanged();
			}
		}

		public ConstraintList SelectedItems
		{
			get
			{
				return SelectedList;
			}
		}

		public SavedSearch SelectedSource
		{
			get
			{
				// Only picking a saved search sets Mode to Closed, so after a free-text search or
				// while idle this returns null.
				if( Mode != JobState.Closed )
					return null;

				FilterDescriptor descriptor = SearchCombo.SelectedItem as FilterDescriptor;

				if( descriptor == null )
					return null;
				
				return descriptor.Filter;
			}
		}

		#region Clean up any resources being used.

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		public event EventHandler SearchRequested
		{
			add
			{
				SearchRequestedHandler += value;
			}
			remove
			{
				SearchRequestedHandler -= value;
			}
		}

		public event EventHandler SelectionChanged
		{
			add
			{
				SelectionChangedHandler += value;
			}
			remove
			{
				SelectionChangedHandler -= value;
			}
		}
		
		#region test

		public System.EventHandler SearchRequestedHandler = null;
		public System.EventHandler SelectionChangedHandler = null;
		public ToolTip ToolTips = null;


		#endregion


		public void OnSearchRequested()
		{
			if( SearchRequestedHandler != null )
				SearchRequestedHandler( this, EventArgs.Empty );
		}

		public void OnSelectionChanged()
		{
			if( SelectionChangedHandler != null )
				SelectionChangedHandler( this, EventArgs.Empty );
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad( e );
			LoadItems();
		}

		public void LoadItems()
		{
			// Without Source there is nothing to list, and the combo keeps whatever items it
			// already has.
			if( Source == null )
				return;

			SearchCombo.Items.Clear();

			foreach( SavedSearch search in Source.Filters )
			{
				SearchCombo.Items.Add( new FilterDescriptor( search ) );
			}

			// Clearing the text makes the box start empty instead of showing a saved search.
			SearchCombo.Text = String.Empty;
		}

		public void PaintBackground(object sender, PaintEventArgs e)
		{
			// Hooked to the table's Paint event; it runs this control's own background painting
			// with the table's paint arguments.
			base.OnPaintBackground( e );
		}
		/// <summary>
		/// Builds one OR of contains terms, one term for each attribute the StringAttributeFilter
		/// accepts, all using the trimmed combo text. If no attribute is accepted, the OR is empty.
		/// Source must be set first.
		/// </summary>
		public IFolderController BuildFilter()
		{
			OrConstraint constraint = new OrConstraint();
			StringAttributeFilter filter = new StringAttributeFilter(Source.DataViewEntity);

			foreach( AttributeDef attribute in Source.DataViewEntity.Attributes )
			{
				if(  filter.HasChild( attribute ) )
					constraint.AddConstraint( new ContainsTerm( attribute, SearchCombo.Text.Trim() ) );
			}

			return constraint;
		}

		public System.Windows.Forms.Button FindButton;

		public void OnFindClick(object sender, EventArgs e)
		{
			// Clearing first means both branches end with either the new filter alone or an empty
			// list.
			SelectedList.Clear();

			// Example: with Mode Idle and text " abc ", a filter for "abc" is added and the button
			// turns into a clear button; a second click finds Mode Active, takes the else branch
			// and resets the box.
			if( Mode == JobState.Idle && ! SearchCombo.Text.Trim().Equals( String.Empty ) )
			{
				SelectedList.Add( BuildFilter() );

				Mode = JobState.Active;
				FindButton.Image = Pim.Properties.Resources.cancelX;
				ToolTips.SetToolTip(this.FindButton, "Clear");
			
			}
			else
			{
				if( Mode != JobState.Idle )
				{
					Mode = JobState.Idle;
					FindButton.Image = Pim.Properties.Resources.lookup16;
				}

				SearchCombo.SelectedItem = null;
				SearchCombo.Text = string.Empty;
				ToolTips.SetToolTip(this.FindButton, "Search");
			}

			// SearchRequested fires in both branches, so listeners also rerun after a clear, with
			// an empty list.
			OnSearchRequested();
		}

		public void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			SelectedList.Clear();

			if( SearchCombo.SelectedItem is FilterDescriptor )
			{
				Mode = JobState.Closed;
				FindButton.Image = Pim.Properties.Resources.cancelX;

				FilterDescriptor descriptor = SearchCombo.SelectedItem as FilterDescriptor;
				SavedSearch search = descriptor.Filter;

				// A saved search supplies its own constraints, and the typed text is not used.
				SelectedList.AddRange(search.Filter);
			}
			else
			{
				SelectedList.Clear();

				Mode = JobState.Idle;
				FindButton.Image = Pim.Properties.Resources.lookup16;
			}

			OnSearchRequested();
		}

		public void OnTextUpdate(object sender, EventArgs e)
		{
			// Any typing drops an active or saved search back to Idle, so the next find click
			// searches the new text instead of clearing.
			if( Mode != JobState.Idle)
			{
				FindButton.Image = Pim.Properties.Resources.lookup16;
				Mode = JobState.Idle;
			}
		}

		public void OnComboKeyDown(object sender, KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Return )
			{
					// Forcing Idle makes Enter always search the current text, or clear when it is
					// blank, and never act as the clear button.
					Mode = JobState.Idle;
					OnFindClick(this, e);
			}
		}

		public System.Windows.Forms.Button ExpandButton;

		public void OnExpandClick(object sender, EventArgs e)
		{
			// Going through the property updates the button image, the enabled state and
			// SelectionChanged together.
			Expanded = ! ExpandedFlag;

			ToolTips.SetToolTip(this.ExpandButton, Expanded ? "Close Editor" : "Open Editor");
		}
		#region designer code

		public System.Windows.Forms.Label LookForLabel;
		public System.Windows.Forms.TableLayoutPanel TableLayout;
		public System.Windows.Forms.ComboBox SearchCombo;
		#region designer code

		public void InitializeComponent()
		{
			LookForLabel = new System.Windows.Forms.Label();
			FindButton = new System.Windows.Forms.Button();
			ExpandButton = new System.Windows.Forms.Button();
			TableLayout = new System.Windows.Forms.TableLayoutPanel();
			SearchCombo = new System.Windows.Forms.ComboBox();
			TableLayout.SuspendLayout();
			this.SuspendLayout();
			//
			// lblSearch
			//
			LookForLabel.AutoSize = true;
			LookForLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			LookForLabel.Location = new System.Drawing.Point(3, 0);
			LookForLabel.Name = "lblSearch";
			LookForLabel.Size = new System.Drawing.Size(46, 28);
			LookForLabel.TabIndex = 1;
			LookForLabel.Text = "Look for";
			LookForLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// btnFind
			//
			FindButton.AutoSize = true;
			FindButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			FindButton.Dock = System.Windows.Forms.DockStyle.Fill;
			FindButton.FlatAppearance.BorderSize = 0;
			FindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			FindButton.Image = Pim.Properties.Resources.lookup16;
			FindButton.Location = new System.Drawing.Point(249, 3);
			FindButton.Name = "btnFind";
			FindButton.Size = new System.Drawing.Size(14, 22);
			FindButton.TabIndex = 5;
			FindButton.TabStop = false;
			FindButton.UseMnemonic = false;
			FindButton.UseVisualStyleBackColor = false;
			FindButton.Click += new System.EventHandler(OnFindClick);
			//
			// btnExpand
			//
			ExpandButton.AutoSize = true;
			ExpandButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ExpandButton.Dock = System.Windows.Forms.DockStyle.Fill;
			ExpandButton.FlatAppearance.BorderSize = 0;
			ExpandButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			ExpandButton.Image = Pim.Properties.Resources.collapse;
			ExpandButton.Location = new System.Drawing.Point(269, 3);
			ExpandButton.Name = "btnExpand";
			ExpandButton.Size = new System.Drawing.Size(14, 22);
			ExpandButton.TabIndex = 7;
			ExpandButton.TabStop = false;
			ExpandButton.UseVisualStyleBackColor = true;
			ExpandButton.Click += new System.EventHandler(OnExpandClick);
			//
			// tableLayoutPanel
			//
			TableLayout.AutoSize = true;
			TableLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			TableLayout.ColumnCount = 4;
			TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			TableLayout.Controls.Add(LookForLabel, 0, 0);
			TableLayout.Controls.Add(SearchCombo, 1, 0);
			TableLayout.Controls.Add(FindButton, 2, 0);
			TableLayout.Controls.Add(ExpandButton, 3, 0);
			TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			TableLayout.Location = new System.Drawing.Point(0, 0);
			TableLayout.Name = "tableLayoutPanel";
			TableLayout.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			TableLayout.RowCount = 1;
			TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			TableLayout.Size = new System.Drawing.Size(290, 28);
			TableLayout.TabIndex = 4;
			TableLayout.Paint += new System.Windows.Forms.PaintEventHandler(PaintBackground);
			SearchCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			SearchCombo.FormattingEnabled = true;
			SearchCombo.Location = new System.Drawing.Point(55, 3);
			SearchCombo.Name = "cboSearch";
			SearchCombo.Size = new System.Drawing.Size(188, 21);
			SearchCombo.TabIndex = 4;
			SearchCombo.SelectedIndexChanged += new System.EventHandler(OnSelectedIndexChanged);
			SearchCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
			SearchCombo.TextUpdate += new System.EventHandler(OnTextUpdate);
			//
			// SearchBox
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(TableLayout);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "SearchBox";
			this.Size = new System.Drawing.Size(290, 28);
			TableLayout.ResumeLayout(false);
			TableLayout.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion
	}
}
