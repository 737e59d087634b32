/*
 * Runs the main PIM window: a toolbar, a tray icon, a two-pane navigation splitter (data tree
 * above, folder tree below) and a right-hand panel that hosts one editor view at a time.
 * Activating an item in either tree reaches OnItemActivated, which builds a FolderView or
 * DataViewControl, hosts it through HostView and stores it in CurrentView. UpdateToolbarState then
 * picks the New button's target entity from whichever pane has focus. A password control covers
 * the splitter until OnPasswordUnlocked hides it, and RestoreWindow can lock again after an idle
 * interval. Layout comes from PimSettingsStore at construction and is written back whenever
 * HideToTray runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PanelState = Zalvifen.ExpandState;

namespace Zalvifen
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Windows sends this message when the user session is ending; WndProc watches for it.
		/// </summary>
		private const int WM_QUERYENDSESSION = 0x11;

		/// <summary>
		/// Read by OnClosing: while true, closing neither cancels into a hidden window nor calls
		/// HideToTray. Set by ExitApplication and, for the length of base message handling, by
		/// WndProc.
		/// </summary>
		private bool isExiting;

		public MainForm(string modelName)
		{
			// The order matters: InitializeToolbars creates MainSplitter, which BuildNavigation
			// fills, and RestoreLayout needs both MainSplitter and the NavPanel that
			// BuildNavigation creates.
			this.InitializeToolbars();
			this.CreateTrayIcon();
			this.BuildNavigation();
			this.RestoreLayout();

			AppConstants.ActiveEntityKey = modelName;

			FormItem.SuppressPrompts = true;
			this.PasswordControl.Mode = ItemState.Normal;
			// Passing true shows the password control, hides the main splitter and disables the
			// toolbar, so the window always opens locked behind the log-on control.
			this.SetNavigationVisible(true);
		}

		/// <summary>
		/// Pushes the current settings font to the form, both trees, toolbar, status bar and any
		/// hosted view, then repaints every child.
		/// </summary>
		public void ApplyFontToControls(object sender, EventArgs e)
		{
			this.Font = PimSettingsStore.PimFont;
			this.DataList.SetFont(PimSettingsStore.PimFont);
			this.FolderList.SetFont(PimSettingsStore.PimFont);
			this.MainToolbar.Font = PimSettingsStore.PimFont;
			this.StatusBar.Font = PimSettingsStore.PimFont;
			DisplayStyles.HeaderFont = null;
			if (this.CurrentView != null)
				this.CurrentView.SetFont(PimSettingsStore.PimFont);
			this.Invalidate(true);
		}

		/// <summary>
		/// Like ApplyTheme's font counterpart, this writes the settings back colour into each
		/// container, then invalidates the whole tree of controls.
		/// </summary>
		public void ApplyTheme()
		{
			this.BackColor = PimSettingsStore.DefaultBackColor;
			this.DataList.BackColor = PimSettingsStore.DefaultBackColor;
			this.FolderList.BackColor = PimSettingsStore.DefaultBackColor;
			this.MainSplitter.Panel2.BackColor = PimSettingsStore.DefaultBackColor;
			this.CurrentView.BackColor = PimSettingsStore.DefaultBackColor;
			this.MainToolbar.BackColor = PimSettingsStore.DefaultBackColor;
			this.StatusBar.BackColor = PimSettingsStore.DefaultBackColor;
			this.Invalidate(true);
		}

		public DataTreeView DataListView
		{
			get
			{
				return DataList;
			}
		}

		public FolderTreeControl FolderListView
		{
			get
			{
				return FolderList;
			}
		}

		public string Title
		{
			get
			{
				return this.BaseTitle;
			}
			set
			{
				this.BaseTitle = value;
				this.Text = this.BaseTitle;
			}
		}

		public IEditorView ActiveView
		{
			get
			{
				return CurrentView;
			}
		}

		public void RestoreLayout()
		{
			// Layout is suspended on the nav panel, main splitter and form so the many size, font
			// and splitter assignments below cause one layout pass at the end rather than one
			// each.
			this.NavPanel.SuspendLayout();
			this.MainSplitter.SuspendLayout();
			this.SuspendLayout();
			this.Font = PimSettingsStore.PimFont;
			this.BackColor = PimSettingsStore.DefaultBackColor;
			this.MainSplitter.Panel2.BackColor = PimSettingsStore.DefaultBackColor;
			this.MainToolbar.Font = PimSettingsStore.PimFont;
			this.StatusBar.Font = PimSettingsStore.PimFont;
			this.Size = PimSettingsStore.WindowSize;
			// Places the boundary between the navigation side and the view panel; the designer
			// fixes Panel1, so the navigation side keeps this width when the window resizes.
			MainSplitter.SplitterDistance = PimSettingsStore.MainSplitterPos;
			// At most one navigation pane is collapsed on restore; if both flags were saved as
			// true, only the folder view is collapsed. A pane's Expand sets its saved (Single)
			// state and runs the collapse handler (see ResizableSplitter), so its toggle opens it.
			if (PimSettingsStore.FolderListHidden)
				NavPanel.BottomView.Expand();
			else if (PimSettingsStore.DataListHidden)
				NavPanel.TopView.Expand();
			
			// The saved position is stored first so a collapsed pane can be expanded back to it
			// later. The live SplitterDistance is set only after layout resumes, and the top pane
			// is fixed, so the panel's later resizing keeps the saved split instead of scaling it.
			NavPanel.SavedSplitterPosition = PimSettingsStore.NavBarSplitterPos;
			NavPanel.FixedPanel = FixedPanel.Panel1;
				
			this.NavPanel.ResumeLayout(false);
			this.MainSplitter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
			NavPanel.SplitterDistance = PimSettingsStore.NavBarSplitterPos;
		}

		/// <summary>
		/// Focus priority is data tree, then folder tree, then the hosted view, which counts only
		/// when its IsDirty is true. Returns null when none applies; OnActivated and the splitters'
		/// grip requests rely on this order.
		/// </summary>
		public Control GetFocusedControl()
		{
			if (DataList != null && DataList.ContainsFocus)
				return DataList;

			if (FolderList != null && FolderList.ContainsFocus)
				return FolderList;

			if (CurrentView != null && CurrentView.IsDirty)
				return CurrentView as Control;

			return null;
		}

		/// <summary>
		/// The icon starts hidden; OnShown makes it visible after the first show, and HideToTray
		/// hides it again.
		/// </summary>
		public void CreateTrayIcon()
		{
			this.TrayIcon = new NotifyIcon();
			this.TrayIcon.Text = "Zalvifen Pim";
			this.TrayIcon.Visible = false;
			this.TrayIcon.Icon = Zalvifen.Pim.Properties.Resources.App ;

			ContextMenu cmenu = new ContextMenu();
			this.TrayIcon.ContextMenu = cmenu;
	
			this.TrayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTrayIconMouseClick);
			// Explicit indexes keep Show first and Exit second in the context menu.
			cmenu.MenuItems.Add(0, new MenuItem("Show", new EventHandler(this.ShowFromTray)));
			cmenu.MenuItems.Add(1, new MenuItem("Exit", new EventHandler(this.ExitApplication)));
		}

		public void OnTrayIconMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only the left button restores the window; other buttons leave the context menu to
			// handle the click.
			if (e.Button == MouseButtons.Left)
			{
				this.RestoreWindow();
			}
		}

		/// <summary>
		/// Must run after InitializeToolbars, because it adds the new nav panel to
		/// MainSplitter.Panel1. Layout is suspended innermost first and resumed in the same
		/// nesting, so the trees and panel are measured once.
		/// </summary>
		public void BuildNavigation()
		{
			DataList = new DataTreeView();
			FolderList = new FolderTreeControl();
			NavPanel = new ResizableSplitter();

			this.DataList.SuspendLayout();
			this.FolderList.SuspendLayout();
			this.NavPanel.SuspendLayout();
			this.MainSplitter.Panel1.SuspendLayout();
			this.MainSplitter.SuspendLayout();
			this.SuspendLayout();

			this.NavPanel.TopView.Title = "Data View";
			this.NavPanel.TopView.Icon = Zalvifen.Pim.Properties.Resources.data;
			this.NavPanel.BottomView.Title = "Folder View";
			this.NavPanel.BottomView.Icon = Zalvifen.Pim.Properties.Resources.folder;

			// Data tree goes in the top view and folder tree in the bottom view; SaveLayoutState
			// and RestoreLayout depend on that pairing for the DataListHidden and FolderListHidden
			// flags.
			this.NavPanel.TopView.SetContent(this.DataList);
			this.NavPanel.BottomView.SetContent(this.FolderList);
			this.NavPanel.Dock = DockStyle.Fill;
			this.NavPanel.Location = new Point(0, 3);
			this.NavPanel.Margin = new Padding(4, 4, 4, 4);
			this.NavPanel.MinimumSize = new Size(100, 0);
			this.NavPanel.Name = "pnlNav";
			this.NavPanel.Padding = new Padding(1, 1, 1, 1);
			NavPanel.TabIndex = 0;

			this.MainSplitter.Panel1.Controls.Add(this.NavPanel);

			//
			// dataList
			//
			this.DataList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DataList.Location = new System.Drawing.Point(0, 0);
			this.DataList.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.DataList.Name = "dataList";
			this.DataList.TabIndex = 2;
			//
			// folderList
			//
			this.FolderList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FolderList.Location = new System.Drawing.Point(0, 0);
			this.FolderList.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.FolderList.Name = "folderList";
			this.FolderList.TabIndex = 1;
			this.FolderList.Visible = true;

			this.FolderList.ResumeLayout(false);
			this.DataList.ResumeLayout(false);
			this.NavPanel.ResumeLayout(false);
			this.MainSplitter.Panel1.ResumeLayout(false);
			this.MainSplitter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Called lazily by OnNewDropDownOpening while the dropdown is still empty. Adds one item
		/// per creatable view whose entity is not the root item; a view with no registered 16x16
		/// icon gets an item without an image.
		/// </summary>
		public void PopulateNewMenu()
		{
			foreach (ViewDefinition view in AppConstants.ActiveEntityInfo.Views)
			{
				if (view.CanCreate && view.DataViewEntity.Id != AppConstants.RootItem.Id)
				{
					Icon icon = ShellUtilities.Registry.GetIcon(view.DataViewEntity, 16, 16);
					Image image = icon == null ? null : icon.ToBitmap();

					EntityMenuItem item = new EntityMenuItem(view.DataViewEntity, image, new EventHandler(this.OnNewItemClick));
					this.NewButton.DropDownItems.Add(item);
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// isExiting stays true while the base handler processes the session-end query, so any
			// close raised during it passes through OnClosing without being cancelled. Afterwards
			// the flag is cleared and HideToTray saves the layout and stops tracing.
			if (m.Msg == WM_QUERYENDSESSION)
				this.isExiting = true;
			base.WndProc(ref m);
			if (m.Msg == WM_QUERYENDSESSION)
			{
				this.isExiting = false;
				HideToTray();
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// Mono gives the focus to the navigation splitter on activation; New needs a focused pane.
			if (!this.PasswordControl.Visible && this.GetFocusedControl() == null)
				this.DataList.Focus();
			this.Invalidate(true);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			this.Invalidate(true);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Both splitters ask for the focused control through ProvideFocusedControl, which
			// returns GetFocusedControl's answer.
			this.MainSplitter.GripRequested += new MouseSelectHandler(ProvideFocusedControl);
			this.NavPanel.GripRequested += new MouseSelectHandler(ProvideFocusedControl);

			// RestoreRequested is a public delegate field; other code can invoke it to bring this
			// window forward through ActivateWindow.
			this.RestoreRequested += new ActionCallback(ActivateWindow);

			this.DataList.Focus();
		}

		/// <summary>
		/// A pane counts as hidden when its State is Single. When either pane is collapsed,
		/// NavPanel.SavedSplitterPosition is stored instead of the live SplitterDistance, so the
		/// next RestoreLayout gets back the split from before the collapse.
		/// </summary>
		public void SaveLayoutState()
		{
			PimSettingsStore.DataListHidden = NavPanel.TopView.State == PanelState.Single;
			PimSettingsStore.FolderListHidden = NavPanel.BottomView.State == PanelState.Single;
			PimSettingsStore.WindowSize = new System.Drawing.Size(this.Width, this.Height);
			PimSettingsStore.MainSplitterPos = MainSplitter.SplitterDistance;

			if (PimSettingsStore.DataListHidden || PimSettingsStore.FolderListHidden)
				PimSettingsStore.NavBarSplitterPos = NavPanel.SavedSplitterPosition;
			else
				PimSettingsStore.NavBarSplitterPos = NavPanel.SplitterDistance;

			PimSettingsStore.Save();
		}

		/// <summary>
		/// Besides hiding, this persists layout and stops TraceHub; OnPasswordUnlocked starts
		/// TraceHub again. LastHiddenAt is not updated here, only in HideWindow.
		/// </summary>
		public void HideToTray()
		{
			this.TrayIcon.Visible = false;
			this.Visible = false;
			SaveLayoutState();
			TraceHub.Stop();
		}

		public void ExitApplication(object sender, System.EventArgs e)
		{
			// Setting the flag first means any later OnClosing skips both of its branches and so
			// does not call HideToTray a second time.
			this.isExiting = true;
			this.HideToTray();
		}

		public void ShowFromTray(object sender, System.EventArgs e)
		{
			this.RestoreWindow();
		}

		public void RestoreWindow()
		{
			this.WindowState = FormWindowState.Normal;
			this.Visible = true;

			// The idle lock uses the time since HideWindow last ran. Example: idlelockinterval 5
			// gives 5 × 60 × 1000 = 300000 ms, so a window hidden for six minutes comes back
			// locked. If HideWindow never ran, LastHiddenAt keeps DateTime's default value, so
			// with idlelock on the span is always over the limit.
			DateTime nowtime = DateTime.Now;
			TimeSpan span = nowtime.Subtract(LastHiddenAt);
			if (Pim.PimSettings.Default.idlelock &&
				span.TotalMilliseconds > Pim.PimSettings.Default.idlelockinterval * 60.0 * 1000.0)
			{
				this.PasswordControl.Mode = ItemState.Locked;
				SetNavigationVisible(true);
			}
		}

		/// <summary>
		/// Used by minimize-on-close; recording the time here is what the idle lock in
		/// RestoreWindow measures from.
		/// </summary>
		public void HideWindow()
		{
			LastHiddenAt = DateTime.Now;
			this.Visible = false;
		}

		public void ActivateWindow()
		{
			// A hidden window goes through RestoreWindow and so may lock. A visible one is only
			// un-minimized and brought forward through the native SetForegroundWindow call.
			if (!this.Visible)
			{
				RestoreWindow();
			}
			else
			{
				if(WindowState == System.Windows.Forms.FormWindowState.Minimized)
					WindowState = System.Windows.Forms.FormWindowState.Normal;

				NativeMethods.SetForegroundWindow(this.Handle);
			}
		}

		public void ProvideFocusedControl(object sender, ControlEventArgs e)
		{
			e.Control = this.GetFocusedControl();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Done after the first show, so the tray icon appears only once the window has been
			// displayed.
			if (!this.TrayIcon.Visible)
				this.TrayIcon.Visible = true;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Three outcomes. Not exiting with MinimizeOnClose on: the close is cancelled and the
			// window hidden, recording LastHiddenAt. Not exiting otherwise: HideToTray saves
			// layout before the close goes ahead. Exiting: nothing is done here. Options may be
			// null, which counts as MinimizeOnClose off.
			if (!this.isExiting && GlobalState.CurrentState.Options != null && GlobalState.CurrentState.Options.MinimizeOnClose)
			{
				e.Cancel = true;
				this.HideWindow();
				base.OnClosing(e);
			}
			else if (!this.isExiting)
			{
				this.HideToTray();
			}
		}

		/// <summary>
		/// Wired to PasswordControl.Completed, so it runs after each successful log-on or password
		/// change.
		/// </summary>
		public void OnPasswordUnlocked(object sender, EventArgs e)
		{
			SetNavigationVisible(false);
			// The focused log-on control is hidden; the data tree takes the focus, as after a
			// remembered log-on (OnLoad), so its first view is current before the toolbar is used.
			this.DataList.Focus();
			TraceHub.Start(this);

			// The title becomes BaseTitle, a hyphen and the user name, for example "PIM-alice".
			// The Title property does not add the suffix.
			string Text = this.BaseTitle + "-" +
							GlobalState.ActiveContext.UserName;
			this.Text = Text;

			// Saves the hosted view only when the control's Mode is the enum's default value and a
			// view exists.
			if (PasswordControl.Mode == default(ItemState) && CurrentView != null)
				CurrentView.Save();
		}

		/// <summary>
		/// The flag names the password control: true shows it and hides navigation, false does the
		/// reverse. Toolbar Enabled follows navigation, which UpdateToolbarState checks first.
		/// </summary>
		public void SetNavigationVisible(bool show)
		{
			MainSplitter.Visible = !show;
			MainToolbar.Enabled = !show;
			PasswordControl.Visible = show;
		}

		/// <summary>
		/// Change Password goes through here: the control is put in Selected mode and shown, and
		/// the next Completed event unlocks again.
		/// </summary>
		public void LockApplication()
		{
			this.PasswordControl.Mode = ItemState.Selected;
			SetNavigationVisible(true);
		}

		public void OnImportFolderClick(object sender, EventArgs e)
		{
			ImportFolderDialog form = new ImportFolderDialog();
			form.ShowDialog(this);
		}

		public void OnChangePasswordClick(object sender, EventArgs e)
		{
			LockApplication();
		}

		public void OnNewClick(object sender, EventArgs e)
		{
			// Tag holds the entity chosen by UpdateToolbarState. The folder entity refreshes the
			// folder tree's selection, and any other entity opens a PimObjectForm with no folder
			// controllers. With no target, the dropdown opens so the user can choose a type.
			Entity entity = this.NewButton.Tag as Entity;
			if (entity != null)
			{
				if (entity.Id == AppConstants.FolderItem.Id)
				{
					this.FolderList.RefreshSelection();
				}
				else
				{
					List<IFolderController> controllers = new List<IFolderController>();
					PimObjectForm form = new PimObjectForm(entity, controllers.ToArray());
					form.Show();
				}
			}
			else
			{
				this.NewButton.ShowDropDown();
			}
		}

		public void OnPrintClick(object sender, EventArgs e)
		{
			this.CurrentView.Clear();
		}

		public void OnDeleteClick(object sender, EventArgs e)
		{
			// A hosted view with IsDirty set takes precedence; the folder tree deletes only when
			// it holds focus; otherwise the click does nothing.
			if (this.CurrentView.IsDirty)
				this.CurrentView.Redo();
			else if (this.FolderList.ContainsFocus)
				this.FolderList.DeleteSelected();
		}

		public void OnHelpClick(object sender, EventArgs e)
		{
			ShellUtilities.OpenDocumentation();
		}

		public void OnRefreshClick(object sender, EventArgs e)
		{
			// Same precedence as GetFocusedControl, except that focus on the data tree also saves
			// the hosted view.
			if (this.DataList.ContainsFocus || this.CurrentView.IsDirty)
				this.CurrentView.Save();
			else if (this.FolderList.ContainsFocus)
				this.FolderList.ReloadTree();
		}

		public void OnNewDropDownOpening(object sender, EventArgs e)
		{
			if (this.NewButton.DropDownItems.Count == 0)
				this.PopulateNewMenu();

			// Items are built once, but visibility is checked again on every opening against the
			// system folder's IsHidden flag. The cast holds because PopulateNewMenu adds only
			// EntityMenuItem objects.
			foreach (EntityMenuItem item in this.NewButton.DropDownItems)
			{
				ViewDefinition definition = ShellUtilities.FindSystemFolder(item.Entity);
				item.Visible = !definition.IsHidden;
			}
		}

		public void OnPrintDropDownOpening(object sender, EventArgs e)
		{
			// The three print items are built and wired on the first opening only; later openings
			// reuse them.
			if (this.PrintButton.DropDownItems.Count == 0)
			{
				ToolStripMenuItem mniPrint =
					new ToolStripMenuItem();
				mniPrint.Text = "Print";
				mniPrint.Image = Zalvifen.Pim.Properties.Resources.print;
				mniPrint.ImageTransparentColor = System.Drawing.Color.Black;
				mniPrint.ImageScaling = ToolStripItemImageScaling.None;
				mniPrint.Click += new EventHandler(OnPrintClick);

				ToolStripMenuItem mniPrintPrview =
					new ToolStripMenuItem();
				mniPrintPrview.Text = "Print Preview";
				mniPrintPrview.Image =
					Zalvifen.Pim.Properties.Resources.printpreview;
				mniPrintPrview.ImageTransparentColor = System.Drawing.Color.Black;
				mniPrintPrview.ImageScaling = ToolStripItemImageScaling.None;
				mniPrintPrview.Click += new EventHandler(OnPrintPreviewClick);

				ToolStripMenuItem mniPageSetup =
					new ToolStripMenuItem();
				mniPageSetup.Text = "Print Page Setup";
				mniPageSetup.Image =
					Zalvifen.Pim.Properties.Resources.pagesetup;
				mniPageSetup.ImageTransparentColor = System.Drawing.Color.Black;
				mniPageSetup.ImageScaling = ToolStripItemImageScaling.None;
				mniPageSetup.Click += new EventHandler(OnPageSetupClick);

				this.PrintButton.DropDownItems.Add(mniPrint);
				this.PrintButton.DropDownItems.Add(mniPrintPrview);
				this.PrintButton.DropDownItems.Add(mniPageSetup);
			}
		}

		public void OnPrintPreviewClick(object sender, EventArgs e)
		{
			this.CurrentView.Reset();
		}

		public void OnPageSetupClick(object sender, EventArgs e)
		{
			this.CurrentView.Refresh();
		}

		public void OnNewItemClick(object sender, EventArgs e)
		{
			// The folder entity refreshes the folder tree; every other entity is routed by focus
			// through OpenInActiveTarget.
			EntityMenuItem item = sender as EntityMenuItem;
			if (item.Entity.Id != AppConstants.FolderItem.Id)
				this.OpenInActiveTarget(item.Entity);
			else
				this.ShowFolderList();
		}

		/// <summary>
		/// Focus on the data tree opens a form there. Focus on the folder tree, or a hosted view
		/// with IsDirty set, shows details in the current FolderView, or opens through the data
		/// tree when the view is of another kind. With no pane in play, nothing opens.
		/// </summary>
		public void OpenInActiveTarget(Entity entity)
		{
			if (this.DataList.ContainsFocus)
			{
				this.DataList.OpenForm(entity);
			}
			else if (this.FolderList.ContainsFocus)
			{
				FolderView view = this.CurrentView as FolderView;
				if (view != null)
					view.ShowDetails(entity);
				else
					this.DataList.OpenForm(entity);
			}
			else if (this.CurrentView.IsDirty)
			{
				FolderView view = this.CurrentView as FolderView;
				if (view != null)
					view.ShowDetails(entity);
				else
					this.DataList.OpenForm(entity);
			}
		}

		public void ShowFolderList()
		{
			this.FolderList.RefreshSelection();
		}

		public void OnNavigationChanged(object sender, EventArgs e)
		{
			UpdateToolbarState();
		}

		public void OnSelectionChanged(object sender, EventArgs e)
		{
			UpdateToolbarState();
		}

		/// <summary>
		/// The new control is added before the old one is removed, so the panel is never empty. The
		/// previous view is parked in HostedViews rather than disposed at once; callers set
		/// CurrentView after this returns.
		/// </summary>
		public void HostView(IEditorView view)
		{
			IEditorView previous = this.CurrentView;
			Control control = view as Control;
			control.Dock = DockStyle.Fill;
			control.TabIndex = 0;

			Panel panel = this.MainSplitter.Panel2;
			panel.SuspendLayout();
			panel.Controls.Add(control);
			panel.ResumeLayout();
			if (previous != null)
			{
				panel.Controls.Remove(previous as Control);
				this.HostedViews.Add(previous);
			}
			this.DisposeUnusedViews();
		}

		/// <summary>
		/// Works on a copy because removing from HostedViews while enumerating it would throw. Only
		/// views whose GetStatusBar returns Stack or Dock are removed and disposed; all others stay
		/// parked.
		/// </summary>
		public void DisposeUnusedViews()
		{
			List<IEditorView> copy = new List<IEditorView>();
			foreach (IEditorView view in this.HostedViews)
				copy.Add(view);

			foreach (IEditorView view in copy)
			{
				if (view.GetStatusBar() == LayoutStyle.Stack || view.GetStatusBar() == LayoutStyle.Dock)
				{
					this.HostedViews.Remove(view);
					Control control = view as Control;
					control.Dispose();
				}
			}
		}

		public void OnItemActivated(object sender, EventArgs e)
		{
			if (sender is FolderControl)
			{
				UpdateToolbarState();
				try
				{
					FolderControl folderControl = sender as FolderControl;
					EntityKey key = folderControl.SelectedRecord;
					// A new view is built only for a different folder or when a data view is
					// showing. Example: folder A builds a view; A again keeps it; after a data
					// view, A builds a fresh one. LastFolderId is updated in every case.
					if (this.LastFolderId != key.Id || this.CurrentView is DataViewControl)
					{
						FolderView view = new FolderView(AppConstants.RootItems, key);
						view.Text = folderControl.SelectedNode.FullPath;
						Icon icon = ShellUtilities.Registry.GetIcon(AppConstants.FolderItem, 16, 16);
						view.ViewHeader.Icon = icon;
						view.ViewHeader.Text = view.ToString();
						HostView(view);
						this.CurrentView = view;
					}
					this.LastFolderId = key.Id;
				}
				catch (Exception ex)
				{
					// Any failure while building the view is reported in the status bar at High
					// grade and is not rethrown.
					ShowStatusMessage(this, Grade.High, ex.Message);
				}
			}
			else if (sender is DataTreeView)
			{
				ViewDefinition definition = this.DataList.SelectedItem;
				UpdateToolbarState();
				try
				{
					// Mirrors the folder branch: the same definition reuses the hosted
					// DataViewControl unless a FolderView replaced it.
					if (this.LastDataId != definition.Id || this.CurrentView is FolderView)
					{
						DataViewControl view = new DataViewControl(definition);
						Icon icon = ShellUtilities.Registry.GetIcon(definition.DataViewEntity, 16, 16);
						view.ToolBar.Icon = icon;
						view.ToolBar.Text = view.ToString();
						HostView(view);
						this.CurrentView = view;
					}
					this.LastDataId = definition.Id;
				}
				catch (Exception ex)
				{
					ShowStatusMessage(this, Grade.High, ex.Message);
				}
			}
			else if (sender is EntityGridView)
			{
				UpdateToolbarState();
			}
		}

		public Image GetNewIcon()
		{
			return Zalvifen.Pim.Properties.Resources.new32;
		}

		/// <summary>
		/// For ItemGridView: the first selected row's binding decides, single-value bindings map to
		/// the folder entity, hidden folders and no selection give null. For FolderItemGrid: the
		/// row's target entity, or the folder entity when nothing is selected. Any other grid gives
		/// its model's entity.
		/// </summary>
		public Entity GetSelectedTarget(EntityGridView grid)
		{
			if (grid is ItemGridView)
			{
				if (grid.SelectedRows.Count > 0)
				{
					LookupBinding binding = grid.SelectedRows[0].Tag as LookupBinding;
					if (binding == null)
						return null;
					if (binding.IsSingleValue)
						return AppConstants.FolderItem;
					if (ShellUtilities.IsHiddenFolder(binding.Object.Entity))
						return null;
					return binding.Object.Entity;
				}
				return null;
			}
			else if (grid is FolderItemGrid)
			{
				if (grid.SelectedRows.Count > 0)
				{
					ItemLinkRow row = grid.SelectedRows[0].Tag as ItemLinkRow;
					if (row == null)
						return null;
					if (ShellUtilities.IsHiddenFolder(row.ToItem.Entity))
						return null;
					return row.ToItem.Entity;
				}
				return AppConstants.FolderItem;
			}
			return grid.DataModel.GridEntity;
		}

		public void UpdateToolbarState()
		{
			// While locked the toolbar is disabled, so the New target and Delete state are left as
			// they are.
			if (!this.MainToolbar.Enabled)
				return;

			Entity target = null;
			if (this.DataList.ContainsFocus)
			{
				this.DeleteButton.Enabled = false;
				ViewDefinition selected = this.DataList.SelectedItem;
				target = selected != null ? selected.DataViewEntity : null;
				// Task and file entities never become the New target, so the button falls back to
				// the generic icon and dropdown.
				if (target != null && (AppConstants.IsTask(target) || AppConstants.IsFile(target)))
					target = null;
			}
			else if (this.FolderList.ContainsFocus)
			{
				this.DeleteButton.Enabled = this.FolderList.HasSelection();
				target = AppConstants.FolderItem;
			}
			else if (this.CurrentView != null && this.CurrentView.IsDirty)
			{
				this.DeleteButton.Enabled = this.CurrentView.HasChanges();
				EntityGridView grid = this.CurrentView.GetSelectionRange();
				target = GetSelectedTarget(grid);
				if (target != null && AppConstants.IsTask(target))
					target = null;
			}

			if (target == null)
			{
				this.NewButton.Image = GetNewIcon();
			}
			else
			{
				// Uses the target's 32x32 icon when one is registered; otherwise the generic new
				// icon. The Tag set below is what OnNewClick reads.
				Icon icon = ShellUtilities.Registry.GetIcon(target, 32, 32);
				if (icon != null)
					this.NewButton.Image = icon.ToBitmap();
				else
					this.NewButton.Image = GetNewIcon();
			}
			this.NewButton.Tag = target;
			this.MainToolbar.Invalidate();
		}

		public void OnImportBookmarksClick(object sender, EventArgs e)
		{
			// Both importers are created with syncing or enabled turned off and passed to
			// TraceHub.RecordMetric; nothing else imports here.
			FavoritesImporter favorites = new FavoritesImporter();
			favorites.SyncEnabled = false;
			TraceHub.RecordMetric(favorites);

			FirefoxBookmarkImporter firefox = new FirefoxBookmarkImporter();
			firefox.Enabled = false;
			TraceHub.RecordMetric(firefox);
		}

		public void OnSettingsClick(object sender, EventArgs e)
		{
			SettingsForm tools = new SettingsForm();
			// The settings window gets this form through its Tag and opens non-modally.
			tools.Tag = this;
			tools.Show();
		}

		/// <summary>
		/// Invoke blocks the caller until the UI thread runs this method again; on that pass
		/// InvokeRequired is false and Refresh runs. A disposed form returns early, and exceptions
		/// are swallowed.
		/// </summary>
		public void ExecuteOnUiThread(IRefreshable target)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					CommandInvokedHandler method = new CommandInvokedHandler(ExecuteOnUiThread);
					object[] args = new object[1] { target };
					this.Invoke(method, args);
				}
				else
				{
					target.Refresh();
				}
			}
			catch { }
		}

		public void ShowStatusMessage(object sender, Grade type, string statusText)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					MessageReceivedHandler method = new MessageReceivedHandler(ShowStatusMessage);
					object[] args = new object[3] { sender, type, statusText };
					// BeginInvoke queues the call, so background callers do not wait for the
					// status bar update.
					this.BeginInvoke(method, args);
				}
				else
				{
					// Low, Medium and High only replace the status text. Critical shows a message
					// box and then exits through ExitApplication. Other values are ignored.
					switch (type)
					{
						case Grade.Low:
						case Grade.Medium:
						case Grade.High:
							this.StatusLabel.Text = statusText;
							break;
						case Grade.Critical:
							MessageBox.Show("A critical error happened. Pim has to be shutdown and restarted. Sorry for the inconvenice.");
							ExitApplication(this, EventArgs.Empty);
							break;
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// This method and the five like it share one pattern: return if disposed, re-queue onto
		/// the UI thread with BeginInvoke, then forward. This one goes to the active view's
		/// BindClick.
		/// </summary>
		public void ForwardViewAdded(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardViewAdded);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					this.ActiveView.BindClick(sender, row);
				}
			}
			catch { }
		}

		public void ForwardViewUpdated(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardViewUpdated);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					// Updates are forwarded to the active view's BindOpen.
					this.ActiveView.BindOpen(sender, row);
				}
			}
			catch { }
		}

		public void ForwardViewRemoved(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardViewRemoved);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					// Removals are forwarded to the active view's BindClose.
					this.ActiveView.BindClose(sender, row);
				}
			}
			catch { }
		}

		public void ForwardTreeAdded(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardTreeAdded);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					// Tree additions go to the folder tree's UpdateFolder.
					this.FolderListView.UpdateFolder(sender, row);
				}
			}
			catch { }
		}

		public void ForwardTreeChanged(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardTreeChanged);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					// Tree changes go to the folder tree's RemoveFolder.
					this.FolderListView.RemoveFolder(sender, row);
				}
			}
			catch { }
		}

		public void ForwardTreeRemoved(object sender, EntityKey row)
		{
			try
			{
				if (this.Disposing || this.IsDisposed)
					return;

				if (this.InvokeRequired)
				{
					FolderOpenHandler method = new FolderOpenHandler(ForwardTreeRemoved);
					object[] args = new object[2] { sender, row };
					this.BeginInvoke(method, args);
				}
				else
				{
					// Unlike the other tree forwards, this one goes to the active view's
					// BindResize rather than to the folder tree.
					this.ActiveView.BindResize(sender, row);
				}
			}
			catch { }
		}
	}
}
