/*
 * A reminder window listing task rows from the reminder filter in three columns: a hidden key
 * column, the subject and the local due time. Each row's EntityKey is kept in the item's Tag.
 * LoadReminders appends rows not yet listed and shows the form. Open and double-click show the
 * selected object in a PimObjectForm. Dismiss marks the selected tasks reminded and removes them,
 * and closing only hides the form so its list survives.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Zalvifen
{
	public class ReminderForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Button CloseButton;
		public System.Windows.Forms.ListView ReminderList;
		public System.Windows.Forms.ColumnHeader KeyColumn;
		public System.Windows.Forms.ColumnHeader SubjectColumn;
		public System.Windows.Forms.ColumnHeader DueColumn;
		public System.Windows.Forms.Button OpenButton;
		public System.Windows.Forms.Button DismissButton;
		public System.ComponentModel.IContainer Components = null;
		
		public ReminderForm()
		{
			InitializeControls();
			Font = PimSettingsStore.PimFont;
			ReminderList.DoubleClick += new System.EventHandler( OnItemDoubleClick );
			ReminderList.SelectedIndexChanged += new System.EventHandler( OnSelectionChanged );
			CloseButton.Click += new System.EventHandler( OnCloseClick );
			OpenButton.Click += new System.EventHandler( OnOpenClick );
			FormClosing += new System.Windows.Forms.FormClosingEventHandler( OnFormClosingHide );
		}
		
		/// <summary>
		/// Open and Dismiss are enabled only while at least one item is selected, which OnOpenClick
		/// relies on when it reads the first selected item.
		/// </summary>
		public void OnSelectionChanged( System.Object sender, System.EventArgs e )
		{
			if ( ReminderList.SelectedItems.Count > 0 ) 
			{
				OpenButton.Enabled = true;
				DismissButton.Enabled = true;
			}
			else
			{
				OpenButton.Enabled = false;
				DismissButton.Enabled = false;
			}
		}
		
		/// <summary>
		/// With several items selected, only the first is opened.
		/// </summary>
		public void OnOpenClick( System.Object sender, System.EventArgs e )
		{
			EntityKey key =  ReminderList.SelectedItems[0].Tag as EntityKey;
			PimObjectForm form = new PimObjectForm( key );
			form.Show();
		}

		/// <summary>
		/// A close by the user is cancelled and the form hidden, so the same instance and its list
		/// can be shown again. Closes for other reasons go ahead.
		/// </summary>
		private void OnFormClosingHide( System.Object sender, System.Windows.Forms.FormClosingEventArgs e )
		{
			if ( e.CloseReason != System.Windows.Forms.CloseReason.UserClosing ) return;
			e.Cancel = true;
			Hide();
		}

		public void OnCloseClick( System.Object sender, System.EventArgs e )
		{
			Hide();
		}
		
		/// <summary>
		/// Unlike the Open button, double-click does nothing unless exactly one item is selected.
		/// </summary>
		public void OnItemDoubleClick( System.Object sender, System.EventArgs e )
		{
			if ( ReminderList.SelectedItems.Count != 1 ) return;
			EntityKey key =  ReminderList.SelectedItems[0].Tag as EntityKey;
			PimObjectForm form = new PimObjectForm( key );
			form.Show();
		}
		
		/// <summary>
		/// Linking subject and duetime into the plan makes both readable as row fields below.
		/// </summary>
		public void LoadReminders()
		{
			ModelWorkspace workspace = new ModelWorkspace( AppConstants.ActiveEntity );
			QueryPlan plan =  ReminderTask.BuildFilter();
			plan.Context.AddLinkByName( "subject" );
			plan.Context.AddLinkByName( "duetime" );
			
			foreach ( DomainObject row in workspace.Compile( plan ) )
			{
				// Items are matched by key with a linear scan of the list, so calling this again
				// only adds reminders not yet shown.
				bool found = false;
				foreach ( System.Windows.Forms.ListViewItem item in ReminderList.Items )
				{
					EntityKey key =  item.Tag as EntityKey;
					if ( EntityKey.AreEqual( key, DomainObject.GetId( row ) ) )
					{
						found = true;
						break;
					}
				}
				
				if ( !found )
				{
					System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem();
					newItem.Tag = DomainObject.GetId( row );
					object subject = row[ "subject" ];
					newItem.SubItems.Add( subject != null ? subject.ToString() : "<NO SUBJECT>" );
					// A missing due time shows the current time. ToLocalTime treats a value whose
					// Kind is not Local as UTC.
					System.DateTime due = row[ "duetime" ] != null ? ( System.DateTime ) row[ "duetime" ] : DateTimeUtil.NowUtc;
					newItem.SubItems.Add( due.ToLocalTime().ToString() );
					ReminderList.Items.Add( newItem );
				}
			}
			
			Show();
		}
		
		/// <summary>
		/// All selected tasks are updated in one workspace, which is closed before the list
		/// changes.
		/// </summary>
		public void OnDismissClick( System.Object sender, System.EventArgs e )
		{
			if ( ReminderList.SelectedItems.Count == 0 ) return;
			// Items are gathered first and removed afterwards, because removing them while
			// enumerating SelectedItems would change the collection being walked.
			System.Collections.ArrayList dismissed = new System.Collections.ArrayList();
			ModelWorkspace workspace = new ModelWorkspace( AppConstants.ActiveEntity );
			
			foreach ( System.Windows.Forms.ListViewItem item in ReminderList.SelectedItems )
			{
				TaskItem task =  TaskItem.FromRow( workspace.FindOrCreate( item.Tag as EntityKey ) );
				task.Reminded = true;
				dismissed.Add( item );
			}
			
			workspace.Close();
			
			foreach ( System.Windows.Forms.ListViewItem item in dismissed )
			{
				ReminderList.Items.Remove( item );
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if ( disposing && Components != null ) 
			{
				Components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Builds the controls by hand. The key column has width 0 and each item's own text stays
		/// empty, so the visible data sits in the two subitems.
		/// </summary>
		public void InitializeControls()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ReminderForm ) );
			CloseButton = new System.Windows.Forms.Button();
			ReminderList = new System.Windows.Forms.ListView();
			KeyColumn = new System.Windows.Forms.ColumnHeader();
			SubjectColumn = new System.Windows.Forms.ColumnHeader();
			DueColumn = new System.Windows.Forms.ColumnHeader();
			OpenButton = new System.Windows.Forms.Button();
			DismissButton = new System.Windows.Forms.Button();
			SuspendLayout();
			CloseButton.Location = new System.Drawing.Point( 362, 156 );
			CloseButton.Name = "btnClose";
			CloseButton.Size = new System.Drawing.Size( 75, 23 );
			CloseButton.TabIndex = 1;
			CloseButton.Text = "&Close";
			CloseButton.UseVisualStyleBackColor = true;
			ReminderList.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] { KeyColumn, SubjectColumn, DueColumn } );
			ReminderList.Dock = System.Windows.Forms.DockStyle.Top;
			ReminderList.FullRowSelect = true;
			ReminderList.ImeMode = System.Windows.Forms.ImeMode.Disable;
			ReminderList.Location = new System.Drawing.Point( 0, 0 );
			ReminderList.Name = "lvwReminders";
			ReminderList.Size = new System.Drawing.Size( 445, 146 );
			ReminderList.TabIndex = 0;
			ReminderList.UseCompatibleStateImageBehavior = false;
			ReminderList.View = System.Windows.Forms.View.Details;
			KeyColumn.Text = "";
			KeyColumn.Width = 0;
			SubjectColumn.Text = "Subject";
			SubjectColumn.Width = 280;
			DueColumn.Text = "Due In";
			DueColumn.Width = 135;
			OpenButton.Enabled = false;
			OpenButton.Location = new System.Drawing.Point( 281, 156 );
			OpenButton.Name = "btnOpen";
			OpenButton.Size = new System.Drawing.Size( 75, 23 );
			OpenButton.TabIndex = 2;
			OpenButton.Text = "&Open";
			OpenButton.UseVisualStyleBackColor = true;
			DismissButton.Enabled = false;
			DismissButton.Location = new System.Drawing.Point( 200, 156 );
			DismissButton.Name = "btnDismiss";
			DismissButton.Size = new System.Drawing.Size( 75, 23 );
			DismissButton.TabIndex = 2;
			DismissButton.Text = "Dismiss";
			DismissButton.UseVisualStyleBackColor = true;
			DismissButton.Click += new System.EventHandler( OnDismissClick );
			AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Info;
			ClientSize = new System.Drawing.Size( 445, 189 );
			Controls.Add( DismissButton );
			Controls.Add( OpenButton );
			Controls.Add( CloseButton );
			Controls.Add( ReminderList );
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			// The window icon comes from the form's resources under "$this.Icon".
			Icon = ( ( System.Drawing.Icon ) resources.GetObject( "$this.Icon" ) );
			MaximizeBox = false;
			Name = "ReminderForm";
			Text = "Reminder";
			ResumeLayout( false );
		}
	}
}
