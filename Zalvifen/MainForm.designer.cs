using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
    public partial class MainForm : Form
    {
        public const int DefaultSplitWidth = 5;
        public ActionCallback RestoreRequested;
        public ToolStrip MainToolbar;
        public StatusStrip StatusBar;
        public ToolStripStatusLabel StatusLabel;
        public PasswordUserControl PasswordControl;
        public ToolStripDropDownButton ToolsButton;
        public ToolStripMenuItem ImportBookmarksItem;
        public ToolStripMenuItem ImportFolderItem;
        public ToolStripMenuItem SettingsItem;
        public ToolStripMenuItem ChangePasswordItem;
        public ToolStripButton DeleteButton;
        public ToolStripButton RefreshButton;
        public ToolStripSplitButton NewButton;
        public ToolStripSplitButton PrintButton;
        public new ToolStripButton HelpButton;
        public ToolStripSeparator Separator;
        public GripperSplitContainer MainSplitter;
        public NotifyIcon TrayIcon = null;
        public DateTime LastHiddenAt = new DateTime();
        public DataTreeView DataList = null;
        public FolderTreeControl FolderList = null;
        public string BaseTitle = "PIM";
        public ResizableSplitter NavPanel = null;
        public Guid LastDataId = new Guid();
        public Guid LastFolderId = new Guid();
        public IEditorView CurrentView = null;
        public List<IEditorView> HostedViews = new List<IEditorView>();
        public IContainer Components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeToolbars()
        {
            this.MainToolbar = new System.Windows.Forms.ToolStrip();
            this.NewButton = new System.Windows.Forms.ToolStripSplitButton();
            this.DeleteButton = new System.Windows.Forms.ToolStripButton();
            this.RefreshButton = new System.Windows.Forms.ToolStripButton();
            this.PrintButton = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolsButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.ImportBookmarksItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SettingsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpButton = new System.Windows.Forms.ToolStripButton();
            this.Separator = new System.Windows.Forms.ToolStripSeparator();
            this.ChangePasswordItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainSplitter = new GripperSplitContainer();
            this.PasswordControl = new PasswordUserControl();
            this.MainToolbar.SuspendLayout();
            this.StatusBar.SuspendLayout();
            this.MainSplitter.Panel2.SuspendLayout();
            this.MainSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pimToolbar
            // 
            this.MainToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewButton,
            this.DeleteButton,
            this.RefreshButton,
            this.PrintButton,
            this.ToolsButton,
            this.HelpButton,
            this.Separator});
            this.MainToolbar.Location = new System.Drawing.Point(0, 0);
            this.MainToolbar.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.MainToolbar.Name = "pimToolbar";
            this.MainToolbar.Size = new System.Drawing.Size(514, 39);
            this.MainToolbar.TabIndex = 1;
            // 
            // tbtnNew
            // 
            this.NewButton.Image = global::Zalvifen.Pim.Properties.Resources.new32;
            this.NewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewButton.Name = "tbtnNew";
            this.NewButton.Size = new System.Drawing.Size(76, 36);
            this.NewButton.Text = "New";
            this.NewButton.ButtonClick += new System.EventHandler(this.OnNewClick);
            this.NewButton.DropDownOpening += new System.EventHandler(this.OnNewDropDownOpening);
            // 
            // tbtnDelete
            // 
            this.DeleteButton.Image = global::Zalvifen.Pim.Properties.Resources.delete32;
            this.DeleteButton.ImageTransparentColor = System.Drawing.Color.White;
            this.DeleteButton.Name = "tbtnDelete";
            this.DeleteButton.Size = new System.Drawing.Size(74, 36);
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.Click += new System.EventHandler(this.OnDeleteClick);
            // 
            // tbtnRefresh
            // 
            this.RefreshButton.Image = global::Zalvifen.Pim.Properties.Resources.refresh32;
            this.RefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RefreshButton.Name = "tbtnRefresh";
            this.RefreshButton.Size = new System.Drawing.Size(81, 36);
            this.RefreshButton.Text = "Refresh";
            this.RefreshButton.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // tbtnPrint
            // 
            this.PrintButton.Image = global::Zalvifen.Pim.Properties.Resources.printer32;
            this.PrintButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.PrintButton.Name = "tbtnPrint";
            this.PrintButton.Size = new System.Drawing.Size(77, 36);
            this.PrintButton.Text = "Print";
            this.PrintButton.ButtonClick += new System.EventHandler(this.OnPrintClick);
            this.PrintButton.DropDownOpening += new System.EventHandler(this.OnPrintDropDownOpening);
            // 
            // tbtnImport
            // 
            this.ToolsButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImportBookmarksItem,
            this.ImportFolderItem,
            this.SettingsItem,
            this.ChangePasswordItem});
            this.ToolsButton.Image = global::Zalvifen.Pim.Properties.Resources.tools32;
            this.ToolsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolsButton.Name = "tbtnImport";
            this.ToolsButton.Size = new System.Drawing.Size(77, 36);
            this.ToolsButton.Text = "Tools";
            // 
            // tmniImportBookmarks
            // 
            this.ImportBookmarksItem.Name = "tmniImportBookmarks";
            this.ImportBookmarksItem.Size = new System.Drawing.Size(192, 22);
            this.ImportBookmarksItem.Text = "Import Bookmarks";
            this.ImportBookmarksItem.Click += new System.EventHandler(this.OnImportBookmarksClick);
            // 
            // tmniImportFS
            // 
            this.ImportFolderItem.Name = "tmniImportFS";
            this.ImportFolderItem.Size = new System.Drawing.Size(192, 22);
            this.ImportFolderItem.Text = "Import a Folder";
            this.ImportFolderItem.Click += new System.EventHandler(this.OnImportFolderClick);
            // 
            // tmniSettings
            // 
            this.SettingsItem.Name = "tmniSettings";
            this.SettingsItem.Size = new System.Drawing.Size(192, 22);
            this.SettingsItem.Text = "Settings...";
            this.SettingsItem.Click += new System.EventHandler(this.OnSettingsClick);
            // 
            // tbtnHelp
            // 
            this.HelpButton.Image = global::Zalvifen.Pim.Properties.Resources.help32;
            this.HelpButton.ImageTransparentColor = System.Drawing.Color.White;
            this.HelpButton.Name = "tbtnHelp";
            this.HelpButton.Size = new System.Drawing.Size(64, 36);
            this.HelpButton.Text = "Help";
            this.HelpButton.Click += new System.EventHandler(this.OnHelpClick);
            // 
            // tspSeparator1
            // 
            this.Separator.Name = "tspSeparator1";
            this.Separator.Size = new System.Drawing.Size(6, 39);
            // 
            // tmniChangePassword
            // 
            this.ChangePasswordItem.Name = "tmniChangePassword";
            this.ChangePasswordItem.Size = new System.Drawing.Size(192, 22);
            this.ChangePasswordItem.Text = "Change Password";
            this.ChangePasswordItem.Click += new System.EventHandler(this.OnChangePasswordClick);
            // 
            // pimStatus
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel});
            this.StatusBar.Location = new System.Drawing.Point(0, 249);
            this.StatusBar.Name = "pimStatus";
            this.StatusBar.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.StatusBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.StatusBar.Size = new System.Drawing.Size(514, 22);
            this.StatusBar.TabIndex = 5;
            // 
            // pimStatusLabel
            // 
            this.StatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.StatusLabel.Name = "pimStatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(0, 17);
            this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pimSplitter
            // 
            this.MainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.MainSplitter.Location = new System.Drawing.Point(0, 39);
            this.MainSplitter.Name = "pimSplitter";
            this.MainSplitter.Panel1MinSize = 150;
            this.MainSplitter.Panel2.Padding = new System.Windows.Forms.Padding(4);
            this.MainSplitter.Size = new System.Drawing.Size(514, 210);
            this.MainSplitter.SplitterDistance = 121;
            this.MainSplitter.TabIndex = 4;
            // 
            // passwordControl
            // 
            this.PasswordControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PasswordControl.Location = new System.Drawing.Point(0, 39);
            this.PasswordControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.PasswordControl.Mode = ItemState.Normal;
            this.PasswordControl.Name = "passwordControl";
            this.PasswordControl.TabIndex = 0;
            this.PasswordControl.Visible = false;
            this.PasswordControl.Completed += new System.EventHandler(this.OnPasswordUnlocked);
            // 
            // Pim
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 271);
            this.Controls.Add(this.MainSplitter);
            this.Controls.Add(this.PasswordControl);
            this.Controls.Add(this.MainToolbar);
            this.Controls.Add(this.StatusBar);
            this.Icon = Zalvifen.Pim.Properties.Resources.App;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "Pim";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Zalvifen.Pim";
            this.MainToolbar.ResumeLayout(false);
            this.MainToolbar.PerformLayout();
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.MainSplitter.Panel2.ResumeLayout(false);
            this.MainSplitter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
