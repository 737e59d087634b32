using System;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Abstract class of the logical grouping of relational expression. Must be overriden by And* or Or* classes
	/// </summary>
	public abstract class ConstraintGroupPanel:SelectableControlBase
	{
		/// <summary>
		/// Small pane in the left used for selecting the whole group
		/// </summary>
		public SelectorControl SelectorPane;
		
		/// <summary>
		/// Larger pane on the right used for holding all expression items
		/// </summary>
		public SelectablePanel ContentPanel;
		
		/// <summary>
		/// Ctor - creates new instance of the class
		/// </summary>
		public ConstraintGroupPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets accosiated selector.
		/// </summary>
		public SelectorControl Selector
		{
			get
			{
				return SelectorPane;
			}
		}
		
		/// <summary>
		/// Gets accosiated panel.
		/// </summary>
		public SelectablePanel Content
		{
			get
			{
				return ContentPanel ;
			}
		}

		/// <summary>
		///  Raised when the user clicks on selector, causes selecting of all child items
		/// </summary>
		/// <param name="sender">Object, that caused the event</param>
		/// <param name="e">Event arguments</param>
		public void OnSelectorClick( object sender, System.EventArgs e)
		{
			// Clears the individual selection inside the panel so the whole group shows as
			// selected instead.
			ContentPanel.Selected = null ;
			IsSelected = true ;
			BackColor = SelectablePanel.SelectedColor ;
		}

		#region Component Designer generated code
		public void InitializeComponent(){
			ContentPanel = new SelectablePanel() ;
			SelectorPane = new SelectorControl() ;
			SuspendLayout();
			// 
			// selector
			// 
			SelectorPane.BorderStyle = BorderStyle.None ;
			SelectorPane.Dock = DockStyle.Left ;
			SelectorPane.Location = new System.Drawing.Point(0, 0) ;
			SelectorPane.Name = "selector" ;
			SelectorPane.Text = string.Empty ;
			SelectorPane.Visible = true ;
			SelectorPane.Size = new System.Drawing.Size(45, 150) ;
			SelectorPane.TabIndex = 0 ;
			SelectorPane.Click += new EventHandler(OnSelectorClick) ;
			// 
			// panel
			// 
			ContentPanel.AutoSize = true ;
			ContentPanel.Dock = DockStyle.Top ;
			ContentPanel.Location = new System.Drawing.Point(33, 0) ;
			ContentPanel.Name = "panel" ;
			ContentPanel.Size = new System.Drawing.Size(117, 0) ;
			ContentPanel.Padding = System.Windows.Forms.Padding.Empty;
			ContentPanel.Margin = System.Windows.Forms.Padding.Empty;
			ContentPanel.TabIndex = 1 ;
			ContentPanel.SizeChanged += new EventHandler(OnContentSizeChanged);
			// 
			// AndConstraintGroup
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6, 13) ;
			AutoScaleMode = AutoScaleMode.Font;
			Controls.AddRange(new Control[] {ContentPanel, SelectorPane});
			Name = "AndConstraintGroup" ;
			ResumeLayout(false) ;
			PerformLayout();
		}
		#endregion

		/// <summary>
		/// Raised when the size of the panel is changed due to inner items size or position changes
		/// </summary>
		/// <param name="sender">Object, that caused the event</param>
		/// <param name="e">Event arguments</param>
		public void OnContentSizeChanged( object sender, System.EventArgs e)
		{
			// The height never goes below 25 pixels, so an empty group stays clickable. The
			// selector is kept the same height as the group.
			int h = ContentPanel.Height < 25 ? 25 : ContentPanel.Height ;
			Height = h ;
			SelectorPane.Height = h ;
		}
	}//cls ConstraintGroupPanel
}//nmsp Zalvifen
