/*
 * A captioned panel that shows one content control at a time, filling its content area.
 * DisplayControl adds the new control, moves the previous one out of view into History, and
 * disposes the Stack- or Dock-style views already there. The other methods pass font, focus,
 * refresh and view commands on to the current control when it is an IEditorView.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.ComponentModel.Design;

namespace Zalvifen
{
	public class WorkPanel : CaptionedPanel
	{
		public System.Windows.Forms.Control CurrentControl = null;
		public System.Collections.ArrayList History = new System.Collections.ArrayList();
		public System.ComponentModel.IContainer Components7 = null;

		public WorkPanel()
		{
			InitializeLayout2();
		}
		
		/// <summary>
		/// Forwards to the current view's BindClick, while UnregisterItem below forwards to
		/// BindOpen. Both do nothing when the content is not an IEditorView.
		/// </summary>
		public void RegisterItem( object sender, EntityKey key )
		{
			IEditorView view = ContentControl as IEditorView;
			if ( view != null ) 
				view.BindClick( sender, key );
		}
		
		public void UnregisterItem( object sender, EntityKey key )
		{
			IEditorView view = ContentControl as IEditorView;
			if ( view != null ) 
				view.BindOpen( sender, key );
		}
		
		public System.Windows.Forms.Control ContentControl
		{
			get 
			{
				return CurrentControl;
			}
		}

		public void ApplyFont( System.Drawing.Font font )
		{
			Font = font;
			if ( ContentControl is IEditorView ) 
			{
				IEditorView view = ContentControl as IEditorView;
				view.SetFont( font );
			}
		}

		public void ShowControl( System.Windows.Forms.Control control, System.Drawing.Icon icon )
		{
			CaptionBar.Icon = icon;
			DisplayControl( control );
		}
		
		protected override void OnEnter( System.EventArgs e )
		{
			base.OnEnter( e );
			// Nothing is focused if the panel is entered before any control has been displayed.
			if ( CurrentControl != null ) CurrentControl.Focus();
		}

		/// <summary>
		/// Walks History from newest to oldest and disposes views whose GetStatusBar is Stack or
		/// Dock; other entries are left as they are.
		/// </summary>
		public void DisposeHistory()
		{
			for ( int index = History.Count - 1; index >= 0; index-- )
			{
				IEditorView view =  History[ index ] as IEditorView;
				if ( view != null && ( view.GetStatusBar() == LayoutStyle.Stack || view.GetStatusBar() == LayoutStyle.Dock ) )
				{
					System.Windows.Forms.Control control = view as System.Windows.Forms.Control;
					control.Dispose();
				}
			}
		}

		/// <summary>
		/// Every displayed control gets the name "pimGrid" and tab index 2. DisposeHistory runs
		/// before the previous control is added to History, so that control survives this switch
		/// and is disposed on the next one if its style matches.
		/// </summary>
		public void DisplayControl( System.Windows.Forms.Control control )
		{
			string name = "pimGrid";
			int tabIndex = 2;
			
			Content.SuspendLayout();
			control.Dock = System.Windows.Forms.DockStyle.Fill;
			control.Name = name;
			control.TabIndex = tabIndex;
			Content.Controls.Add( control );
			Content.ResumeLayout();
			
			DisposeHistory();
			
			if ( CurrentControl != null ) 
			{
				Content.Controls.Remove( CurrentControl );
				History.Add( CurrentControl );
			}
			
			CurrentControl = control;
			Text = control.ToString();
			
			// The hosting form must be a MainForm, which is told that navigation changed.
			MainForm form = this.FindForm() as MainForm;
			form.OnNavigationChanged( null, null );
		}
		
		protected override void OnLoad( System.EventArgs e )
		{
		}

		public override void Refresh()
		{
			base.Refresh();
			if ( CurrentControl != null ) CurrentControl.Refresh();
		}

		/// <summary>
		/// SaveChanges, ReloadContent and ClearContent call the view's Clear, Reset and Refresh in
		/// turn, and all need the current control to be an IEditorView.
		/// </summary>
		public void SaveChanges()
		{
			IEditorView view = ContentControl as IEditorView;
			view.Clear();
		}

		public void ReloadContent()
		{
			IEditorView view = ContentControl as IEditorView;
			view.Reset();
		}

		public void ClearContent()
		{
			IEditorView view = ContentControl as IEditorView;
			view.Refresh();
		}
		
		protected override void Dispose( bool disposing )
		{
			if ( disposing && Components7 != null ) 
			{
				Components7.Dispose();
			}

			base.Dispose( disposing );
		}
		
		public void InitializeLayout2()
		{
			SuspendLayout();
			ContentPanel.Padding = new System.Windows.Forms.Padding( 0 );
			AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			Name = "WorkPanel";
			ResumeLayout( false );
		}
	}
}
