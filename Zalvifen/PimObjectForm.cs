/*
 * Builds a window that edits one record through a TimedViewer placed in the left panel of a split
 * container, with a folder tree in the collapsible right panel and two tool strips above them. One
 * of the three public constructors loads the record, places the editor and hooks its Selected,
 * Refreshed and Tick events. Those events set Editor.CurrentDocument and keep the formatting
 * strip's enabled state, check marks and font boxes in step with the caret, and the formatting
 * buttons then act on that document. Shown modally the window offers OK and Cancel, otherwise Save
 * and Save & Close, with PromptToSave deciding whether closing asks to save. Printing writes an
 * HTML rendering to a file and drives a hidden WebBrowser to print it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zalvifen.Pim;
using System.Web.UI;
using System.IO;

namespace Zalvifen
{
    public partial class PimObjectForm : Form
    {
        /// <summary>
        /// Hidden browser used for printing, created by the first print handler that runs and
        /// reused after that.
        /// </summary>
        public WebBrowser Browser;

        /// <summary>
        /// Container built in the protected constructor that takes over both tool strips and docks
        /// them at the top.
        /// </summary>
        public ToolStripContainer ToolStripHost;
        /// <summary>
        /// Viewer created by CreateEditor in each public constructor; most handlers below assume it
        /// is set.
        /// </summary>
        public TimedViewer Editor;
        public ToolStripButton SaveButton;
        public ToolStripButton SaveCloseButton;
        public ToolStrip MainToolStrip;
        public ToolStripButton OkButton;
        /// <summary>
        /// Declared with new, so it hides Form.CancelButton; code using this name gets the tool
        /// strip button, not the form's cancel button property.
        /// </summary>
        public new ToolStripButton CancelButton;
        public SaveFileDialog SaveDialog;
        public ToolStripButton ShowRelationsButton;
        public ToolStripButton EncryptButton;
        public ToolStripButton AddToFolderButton;
        public ToolStripSplitButton PrintButton;

        public PimObjectFolders FolderTree;
        public GripperSplitContainer Splitter;
        public ToolStrip HtmlEditorToolStrip;
        public ToolStripComboBox FontComboBox;
        public ToolStripComboBox FontSizeComboBox;
        public ToolStripButton BoldButton;
        public ToolStripButton ItalicButton;
        public ToolStripButton UnderlineButton;
        public ToolStripButton StrikethroughButton;
        public ToolStripSeparator FirstSeparator;
        public ToolStripButton JustifyLeftButton;
        public ToolStripButton JustifyRightButton;
        public ToolStripButton JustifyCenterButton;
        public ToolStripButton JustifyFullButton;
        public ToolStripSeparator SecondSeparator;
        public ToolStripButton OrderListButton;
        public ToolStripButton NonOrderListButton;
        public ToolStripSeparator ThirdSeparator;
        public ToolStripButton IndentButton;
        public ToolStripButton OutdentButton;
        public ToolStripSeparator FourthSeparator;
        public ToolStripButton CutButton;
        public ToolStripButton CopyButton;
        public ToolStripButton PasteButton;
        public ToolStripButton TextColorButton;
        public ToolStripButton TextBackColorButton;
        public ToolStripSeparator FifthSeparator;
        public ToolStripButton CreateLinkButton;

        /// <summary>
        /// Set while code changes the font size box itself, so OnFontSizeChanged ignores that
        /// change instead of writing it back to the document.
        /// </summary>
        public bool UpdatingFontSize = false;
        /// <summary>
        /// Same guard as UpdatingFontSize, for the font name box and FontNameChanged.
        /// </summary>
        public bool UpdatingFontName = false;
        /// <summary>
        /// Cleared by the OK, Cancel and Save &amp; Close paths so OnClosing does not ask about
        /// unsaved changes again.
        /// </summary>
        public bool PromptToSave = true;
        /// <summary>
        /// Backing field for ShowRelations, which only reads and writes it; showing or hiding the
        /// panel is done by SetRelationsVisible.
        /// </summary>
        public bool RelationsShown = false;
        /// <summary>
        /// Decides in OnShown whether the encrypt button is visible; it is false for a new record.
        /// </summary>
        public bool EncryptionAvailable = false;

        public IContainer Components = null;

        /// <summary>
        /// Runs InitializeComponent first, since every step here uses the controls it creates.
        /// </summary>
        protected PimObjectForm() 
        {
            InitializeComponent();
            this.BackColor = PimSettingsStore.DefaultBackColor;
            this.Font = PimSettingsStore.PimFont;

            //toolStripContainer
            ToolStripHost = new ToolStripContainer();
            // The two tool strips were added to the form by InitializeComponent; adding them to
            // the container's top panel moves them there, and the container docks at the top.
            ToolStripHost.Location = new Point(0, 0);
            ToolStripHost.Width = this.Width;
            ToolStripHost.Visible = true;
            ToolStripHost.BringToFront();
            ToolStripHost.Height = MainToolStrip.Height + 2;
            ToolStripHost.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            ToolStripHost.Dock = DockStyle.Top;
            ToolStripHost.TopToolStripPanel.Controls.Add(HtmlEditorToolStrip);
            ToolStripHost.TopToolStripPanel.Controls.Add(MainToolStrip);
            // The formatting strip stays hidden until OnLoad finds that the editor has documents.
            HtmlEditorToolStrip.Visible = false;
            this.Controls.Add(ToolStripHost);
            
            //show Setting
            if (Modal)
            {
                OkButton.Visible = true;
                CancelButton.Visible = true;
                SaveButton.Visible = false;
                SaveCloseButton.Visible = false;
            }
            else
            {
                OkButton.Visible = false;
                CancelButton.Visible = false;
                SaveButton.Visible = true;
                SaveCloseButton.Visible = true;
            }
            // Ends with a layout pass so the newly added container gets its size and position.
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens a stored record by key: the view definition is looked up by the key's entity, and
        /// its main form drives the editor layout.
        /// </summary>
        public PimObjectForm(EntityKey tbo)
            : this()
        {
            ViewDefinition r = AppConstants.ActiveEntityInfo.Views[tbo.Entity];
            
            FormItem externalFrame = r.MainForm;

            this.Font = PimSettingsStore.PimFont;
            
            Editor = CreateEditor();
            Editor.LoadView(externalFrame, tbo, new IFolderController[0]);

            // The editor goes into the left panel; the right panel holds the folder tree and stays
            // collapsed until relations are shown.
            Editor.PlaceInControl(Splitter.Panel1, "pimForm", 1);
            Editor.Font = this.Font;
            MainToolStrip.Font = this.Font;
            Editor.Selected += OnEditorDocumentReady;
            Editor.Refreshed += OnEditorBlur;
            // Encryption availability is copied from Editor.IsDirty as it is after loading, and is
            // applied to the button in OnShown.
            this.EncryptionAvailable = Editor.IsDirty;
            Editor.IsHighlighted = false;
            Editor.Tick += new EventHandler(OnEditorSelectionChanged);
            // Records of the folder entity itself get neither the relations button nor the
            // add-to-folder button.
            if (tbo.Entity.Id == AppConstants.FolderItem.Id)
                ShowRelationsButton.Visible = false;
            AddToFolderButton.Visible = AppConstants.FolderItem.Id != tbo.Entity.Id;

            Icon = ShellUtilities.Registry[tbo.Entity];
            // Records the visit of this key once the form has been set up.
            ShellUtilities.UpdateVisitedOn(tbo);
        }

        /// <summary>
        /// Opens an object that is already in memory; same steps as the key constructor, but the
        /// visit is recorded only when the object has been loaded or modified.
        /// </summary>
        public PimObjectForm(DomainObject wbo) : this()
        {
            ViewDefinition er = AppConstants.ActiveEntityInfo.Views[wbo.Schema];

            FormItem externalFrame = er.MainForm;
            
            Editor = CreateEditor();
            Editor.LoadBinding(externalFrame, wbo, new IFolderController[0]);

            Editor.PlaceInControl(Splitter.Panel1, "pimForm", 1);
            Editor.Selected += OnEditorDocumentReady;
            Editor.Refreshed += OnEditorBlur;
            this.EncryptionAvailable = Editor.IsDirty;
            Editor.IsHighlighted = false;
            Editor.Tick += new EventHandler(OnEditorSelectionChanged);

            if (wbo.Schema.Id == AppConstants.FolderItem.Id)
                ShowRelationsButton.Visible = false;
            AddToFolderButton.Visible = AppConstants.FolderItem.Id != wbo.Schema.Id;

            Icon = ShellUtilities.Registry[wbo.Schema];
            if (wbo.IsLoadedOrModified) ShellUtilities.UpdateVisitedOn(DomainObject.GetId(wbo));
        }

        /// <summary>
        /// Opens a new record of the given entity, with the constraints passed on to the editor.
        /// </summary>
        public PimObjectForm(Entity entity, params IFolderController[] constraints) : this()
        {
            ViewDefinition r = AppConstants.ActiveEntityInfo.Views[entity];

            FormItem externalFrame = r.MainForm;
            
            Editor = CreateEditor();
            Editor.LoadFromRecord(externalFrame, entity, constraints);

            Editor.PlaceInControl(Splitter.Panel1, "pimForm", 1);
            Editor.Selected += OnEditorDocumentReady;
            Editor.Refreshed += OnEditorBlur;
            // Relations and add-to-folder start disabled here; OnSaveClick enables both after the
            // first successful save.
            ShowRelationsButton.Enabled = false;
            ShowRelationsButton.ToolTipText = Zalvifen.Pim.Properties.Resources.HidePrivateFolderMsg;

            AddToFolderButton.Enabled = false;
            AddToFolderButton.Visible = AppConstants.FolderItem.Id != entity.Id;
            Editor.Tick += new EventHandler(OnEditorSelectionChanged);
            // A new record starts highlighted with encryption unavailable, so OnShown hides the
            // encrypt button.
            Editor.IsHighlighted = true;
            EncryptionAvailable = false;

            Icon = ShellUtilities.Registry[entity];
        }

        public bool ShowRelations
        {
            get{return this.RelationsShown;}
            set { this.RelationsShown = value; }
        }

        public DomainObject CurrentObject
        {
            get{return Editor.Current;}
        }
        /// <summary>
        /// Only moves focus to the editor's first field.
        /// </summary>
        public void RefreshEditor()
        {
            Editor.FocusFirst();
        }
        /// <summary>
        /// Unregisters the form from the shell, but only when an editor was created.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (Editor != null)
                ShellUtilities.UnregisterForm(this);
        }

        /// <summary>
        /// Factory called once by each public constructor; a subclass can override it to supply a
        /// different viewer.
        /// </summary>
        virtual public TimedViewer CreateEditor()
        {
            return new TimedViewer();
        }

        /// <summary>
        /// Fills the font box and its suggestion list with every installed font family and attaches
        /// FontNameChanged; OnLoad calls it once, only when the editor has documents.
        /// </summary>
        public void PopulateFontNames()
        {
            AutoCompleteStringCollection collection = new AutoCompleteStringCollection();
            foreach (FontFamily family in FontFamily.Families)
            {
                FontComboBox.Items.Add(family.Name);
                collection.Add(family.Name);
            }
            FontComboBox.SelectedIndexChanged += new EventHandler(FontNameChanged);
            FontComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            FontComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            FontComboBox.AutoCompleteCustomSource = collection;
        }
        /// <summary>
        /// Builds a FontFamily from the typed text; an unknown name makes the constructor throw,
        /// and the box is then reset to the current document's font name instead.
        /// </summary>
        public void FontNameChanged(object sender, EventArgs e)
        {
            if (UpdatingFontName)
                return;
            FontFamily objFont;
            try
            {
                objFont = new FontFamily(FontComboBox.Text);
            }
            catch (Exception)
            {
                // Setting Text can select a matching item and raise SelectedIndexChanged again;
                // the flag makes that nested call return at once.
                UpdatingFontName = true;
                FontComboBox.Text = Editor.CurrentDocument.FontFace.GetName(0);
                UpdatingFontName = false;
                return;
            }
            Editor.CurrentDocument.FontFace = objFont;
        }
        /// <summary>
        /// Adds sizes 1 to 7, so item index equals size minus one, which SyncFontSize and
        /// OnFontSizeChanged both rely on.
        /// </summary>
        public void PopulateFontSizes()
        {
            UpdatingFontSize = true;
            for (int i = 1; i <= 7; i++)
            {
                FontSizeComboBox.Items.Add(i.ToString());
            }
            UpdatingFontSize = false;
        }
        /// <summary>
        /// Leaves the box alone while the user has focus in it, so typing is not overwritten. The
        /// document size is clamped to 1..7 and mapped to an index: size 3 selects index 2, size 0
        /// becomes 1 and selects index 0, size 9 becomes 7 and selects index 6.
        /// </summary>
        public void SyncFontSize(HtmlEditor htmlEdit)
        {
            if (!this.FontSizeComboBox.Focused)
            {
                int fontSize = (int)htmlEdit.FontSize;
                fontSize = fontSize < 1 ? 1 : fontSize;
                fontSize = fontSize > 7 ? 7 : fontSize;
                // Writes only on a real change, so repeated ticks do not keep raising
                // SelectedIndexChanged.
                if (fontSize - 1 != FontSizeComboBox.SelectedIndex)
                {
                    UpdatingFontSize = true;
                    FontSizeComboBox.SelectedIndex = fontSize - 1;
                    UpdatingFontSize = false;
                }
            }
        }
        /// <summary>
        /// Copies the document's font name into the box unless the box has focus or the document
        /// reports no font; the flag stops FontNameChanged from writing it back.
        /// </summary>
        public void SyncFontName(HtmlEditor htmlEdit)
        {
            if (!this.FontComboBox.Focused)
            {
                FontFamily objFont = htmlEdit.FontFace;
                if (objFont != null)
                {
                    string fontName = objFont.Name;
                    if (fontName != FontComboBox.Text)
                    {
                        UpdatingFontName = true;
                        FontComboBox.Text = fontName;
                        UpdatingFontName = false;
                    }
                }
            }
        }
        /// <summary>
        /// Handles GripRequested from both split containers and reports which control holds focus,
        /// checked in the order editor, folder view, item list; when none has focus it reports
        /// null.
        /// </summary>
        public void ResolveFocusTarget(object sender, ControlEventArgs e)
        {
            if (Editor != null && Editor.ContainsFocus)
                e.Control = Editor;
            else if (FolderTree != null && FolderTree.FolderView != null && FolderTree.FolderView.ContainsFocus)
                e.Control = FolderTree.FolderView;
            else if (FolderTree != null && FolderTree.ItemList != null && FolderTree.ItemList.ContainsFocus)
                e.Control = FolderTree.ItemList;
            else
                e.Control = null;
        }
        /// <summary>
        /// Repaints the form and all child controls when it gains focus; OnDeactivate does the same
        /// when it loses it.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            this.Invalidate(true);
        }
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            this.Invalidate(true);
        }
        /// <summary>
        /// Runs when Modal is known, so the OK/Cancel versus Save/Save &amp; Close choice is made
        /// here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OkButton.Visible = Modal;
            CancelButton.Visible = Modal;
            SaveButton.Visible = !Modal;
            SaveCloseButton.Visible = !Modal;
            // Title is the schema's display text, a colon and the record text; OnSaveClick later
            // sets it to the record text alone.
            this.Text = Editor.Current.Schema.DisplayText + ":" + Editor.Current.ToString();
            FolderTree.SplitContainer.GripRequested += new MouseSelectHandler(ResolveFocusTarget);
            Splitter.GripRequested += new MouseSelectHandler(ResolveFocusTarget);
            // Hides the folder tree's own panel; the relations panel opens automatically only when
            // the current object already has a private folder.
            FolderTree.PanelVisible = false;
            if (ShellUtilities.HasPrivateFolder(Editor.Current))
                SetRelationsVisible(true);
            // The font boxes are filled and the formatting strip shown only for records with
            // documents; otherwise the strip stays hidden.
            if (Editor.HasDocuments())
            {
                PopulateFontSizes();
                PopulateFontNames();
                HtmlEditorToolStrip.Visible = true;
            }
        }
        /// <summary>
        /// Splitter is null if a size change is raised before InitializeComponent has created it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Splitter != null)
                Splitter.Invalidate();
        }
        /// <summary>
        /// Asks only when PromptToSave is still set and the editor has changes. Yes saves through
        /// RefreshView, No discards; the dialog offers no way to cancel, so the form closes either
        /// way.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (PromptToSave && Editor.HasChanges)
            {
                DialogResult answer = MessageBox.Show("Do you want save the changes before closing?", "Warning", MessageBoxButtons.YesNo);
                if (answer == DialogResult.Yes)
                    Editor.RefreshView(true, false);
            }
        }
        /// <summary>
        /// Saves and keeps the form open; any exception is shown in a message box and the buttons
        /// stay as they were.
        /// </summary>
        public void OnSaveClick(object sender, EventArgs e)
        {
            try
            {
                Editor.RefreshView(true, true);
                this.Text = Editor.Current.ToString();
                // After the first save a new record exists, so relations and add-to-folder,
                // disabled by the Entity constructor, are enabled here.
                if (!ShowRelationsButton.Enabled)
                {
                    ShowRelationsButton.ToolTipText = Zalvifen.Pim.Properties.Resources.ShowPrivateFolderMsg;
                    ShowRelationsButton.Enabled = true;
                }
                if (!AddToFolderButton.Enabled)
                    AddToFolderButton.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Saves, then clears PromptToSave before Close so OnClosing does not ask again; if the
        /// save throws, the later steps are skipped and the form stays open.
        /// </summary>
        public void OnSaveAndCloseClick(object sender, EventArgs e)
        {
            try
            {
                Editor.RefreshView(true, false);
                DialogResult = DialogResult.OK;
                PromptToSave = false;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Setting DialogResult on a modal form closes it; PromptToSave is cleared first so no save
        /// prompt appears.
        /// </summary>
        public void OnOkClick(object sender, EventArgs e)
        {
            PromptToSave = false;
            DialogResult = DialogResult.OK;
        }
        public void OnCancelClick(object sender, EventArgs e)
        {
            PromptToSave = false;
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Shows the form modally; only an OK result writes the editor's view back, with save
        /// deciding whether it is saved.
        /// </summary>
        public DialogResult ShowEditorDialog(bool save)
        {
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
                Editor.RefreshView(save, false);
            return result;
        }
        /// <summary>
        /// Expanding the right panel also reloads the private folder for the current object each
        /// time, while the button's check mark is kept in step.
        /// </summary>
        public void SetRelationsVisible(bool visible)
        {
            Splitter.Panel2Collapsed = !visible;
            ShowRelationsButton.Checked = visible;
            if (visible)
                FolderTree.LoadPrivateFolder(DomainObject.GetId(Editor.Current));
        }
        /// <summary>
        /// CheckOnClick has already toggled Checked when Click fires, so the new state is passed on
        /// as is.
        /// </summary>
        public void OnShowRelationsClick(object sender, EventArgs e)
        {
            SetRelationsVisible(ShowRelationsButton.Checked);
        }
        /// <summary>
        /// Because CheckOnClick toggles the button first, an unchecked button means the user asked
        /// to show encrypted fields. When the settings require a password, a failed check sets the
        /// button back to checked, so fields stay hidden.
        /// </summary>
        public void OnEncryptClick(object sender, EventArgs e)
        {
            bool showEncrypted = !EncryptButton.Checked;
            if (showEncrypted)
            {
                if (Zalvifen.Pim.PimSettings.Default.verifyPwdForEncrypted)
                {
                    PasswordForm passwordForm = new PasswordForm();
                    passwordForm.ShowDialog(this);
                    if (passwordForm.PasswordVerified)
                    {
                        Editor.IsHighlighted = true;
                        Editor.SetEditable(true);
                    }
                    else
                    {
                        EncryptButton.Checked = true;
                    }
                }
                else
                {
                    Editor.IsHighlighted = true;
                    Editor.SetEditable(true);
                }
            }
            else
            {
                Editor.IsHighlighted = false;
                Editor.SetEditable(false);
            }
            // Checked means fields are hidden, so the tooltip offers to show them; unchecked
            // offers to hide them.
            EncryptButton.ToolTipText = EncryptButton.Checked ? "Show Encrypted Fields" : "Hide Encrypted Fields";
        }
        /// <summary>
        /// Lets the user pick a folder; unless the picker is cancelled, the folder is found or
        /// created in a new workspace by its key and the current object is added to it.
        /// </summary>
        public void OnAddToFolderClick(object sender, EventArgs e)
        {
            FolderFinderForm finder = new FolderFinderForm();
            ClosingArgs args = new ClosingArgs();
            finder.SelectFolder(args, null);
            if (!args.Cancel)
            {
                EntityKey folderKey = args.Result.RecordValue;
                ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
                FolderOps.CreateFolderItem(workspace, workspace.FindOrCreate(folderKey), Editor.Current);
            }
        }
        /// <summary>
        /// Renders the form as an HTML table into the print cache file, then loads that file into
        /// the hidden browser. The loop pumps window messages until loading completes, because the
        /// dialog needs the loaded page. The preview and page setup handlers repeat these steps and
        /// differ only in the dialog at the end, so a change here belongs in all three.
        /// </summary>
        public void OnPrintClick(object sender, EventArgs e)
        {
            string printPath = ShellUtilities.PrintCachePath(CurrentObject);
            StreamWriter fileWriter = new StreamWriter(printPath);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(fileWriter);
            FormRenderer.RenderFormTable(Editor.ParentForm, CurrentObject, htmlWriter);
            fileWriter.Close();
            if (Browser == null)
            {
                Browser = new WebBrowser();
                Browser.Parent = this;
                Browser.Dock = DockStyle.Fill;
                Browser.Visible = false;
            }
            Browser.Navigate(printPath);
            while (Browser.ReadyState != WebBrowserReadyState.Complete)
                Application.DoEvents();
            Browser.ShowPrintDialog();
        }
        public void OnPrintPreviewClick(object sender, EventArgs e)
        {
            string printPath = ShellUtilities.PrintCachePath(CurrentObject);
            StreamWriter fileWriter = new StreamWriter(printPath);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(fileWriter);
            FormRenderer.RenderFormTable(Editor.ParentForm, CurrentObject, htmlWriter);
            fileWriter.Close();
            if (Browser == null)
            {
                Browser = new WebBrowser();
                Browser.Parent = this;
                Browser.Dock = DockStyle.Fill;
                Browser.Visible = false;
            }
            Browser.Navigate(printPath);
            while (Browser.ReadyState != WebBrowserReadyState.Complete)
                Application.DoEvents();
            Browser.ShowPrintPreviewDialog();
        }
        public void OnPageSetupClick(object sender, EventArgs e)
        {
            string printPath = ShellUtilities.PrintCachePath(CurrentObject);
            StreamWriter fileWriter = new StreamWriter(printPath);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(fileWriter);
            FormRenderer.RenderFormTable(Editor.ParentForm, CurrentObject, htmlWriter);
            fileWriter.Close();
            if (Browser == null)
            {
                Browser = new WebBrowser();
                Browser.Parent = this;
                Browser.Dock = DockStyle.Fill;
                Browser.Visible = false;
            }
            Browser.Navigate(printPath);
            while (Browser.ReadyState != WebBrowserReadyState.Complete)
                Application.DoEvents();
            Browser.ShowPageSetupDialog();
        }
        /// <summary>
        /// Builds the drop-down the first time it opens; later openings find items and return, so
        /// no duplicates appear. The button part itself goes straight to OnPrintClick.
        /// </summary>
        public void OnPrintDropDownOpening(object sender, EventArgs e)
        {
            if (PrintButton.DropDownItems.Count != 0)
                return;
            ToolStripMenuItem printItem = new ToolStripMenuItem();
            printItem.Text = "Print";
            printItem.Image = Zalvifen.Pim.Properties.Resources.print;
            printItem.ImageTransparentColor = Color.Black;
            printItem.Click += new EventHandler(OnPrintClick);
            ToolStripMenuItem previewItem = new ToolStripMenuItem();
            previewItem.Text = "Print Preview";
            previewItem.Image = Zalvifen.Pim.Properties.Resources.printpreview;
            previewItem.ImageTransparentColor = Color.Black;
            previewItem.Click += new EventHandler(OnPrintPreviewClick);
            ToolStripMenuItem pageSetupItem = new ToolStripMenuItem();
            pageSetupItem.Text = "Print Page Setup";
            pageSetupItem.Image = Zalvifen.Pim.Properties.Resources.pagesetup;
            pageSetupItem.ImageTransparentColor = Color.Black;
            pageSetupItem.Click += new EventHandler(OnPageSetupClick);
            PrintButton.DropDownItems.Add(printItem);
            PrintButton.DropDownItems.Add(previewItem);
            PrintButton.DropDownItems.Add(pageSetupItem);
        }
        /// <summary>
        /// The form has KeyPreview set, so Escape reaches it even when a child control has focus.
        /// </summary>
        public void OnFormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                CancelAndClose();
            }
        }
        /// <summary>
        /// On a modal form setting DialogResult closes it; a non-modal form is closed here.
        /// PromptToSave is left set, so OnClosing can still ask to save changes.
        /// </summary>
        public void CancelAndClose()
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
                Close();
        }
        /// <summary>
        /// Handles Editor.Selected: focuses the document body when it is loaded and makes this
        /// document the target of every formatting handler.
        /// </summary>
        public void OnEditorDocumentReady(object sender, EventArgs e)
        {
            HtmlEditor htmlEdit = sender as HtmlEditor;
            if (htmlEdit.Document != null && htmlEdit.Document.Body != null)
                htmlEdit.Document.Body.Focus();
            Editor.CurrentDocument = htmlEdit;
            this.HtmlEditorToolStrip.Enabled = true;
        }
        /// <summary>
        /// Handles Editor.Refreshed: keeps the formatting strip enabled when focus moved to the
        /// font size box or the document still has focus, otherwise disables it.
        /// </summary>
        public void OnEditorBlur(object sender, EventArgs e)
        {
            HtmlEditor htmlEdit = sender as HtmlEditor;
            if (this.FontSizeComboBox.Focused || htmlEdit.Document.Focused)
                return;
            this.HtmlEditorToolStrip.Enabled = false;
        }
        /// <summary>
        /// Runs after the form is visible, so focus and HTML styles are applied to controls that
        /// are on screen. The encrypt button is checked when the editor is not highlighted, which
        /// matches OnEncryptClick's meaning of checked as fields hidden.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Editor.FocusFirst();
            
            Editor.ApplyHtmlStyles();
            EncryptButton.Visible = EncryptionAvailable;
            EncryptButton.Checked = !Editor.IsHighlighted;
        }
        /// <summary>
        /// Shows the standard system color selection dialog box.
        /// </summary>
        /// <param name="sColor">The initialize Color Selection.</param>
        /// <returns>Returns <c>true</c> if a new color was selected.  Otherwise <c>false</c>.</returns>
        public bool PickColor(ref Color sColor)
        {
            // The dialog is limited to solid colours from the basic palette, without the custom
            // colour panel.
            using (ColorDialog objColor = new ColorDialog())
            {
                objColor.SolidColorOnly = true;
                objColor.AllowFullOpen = false;
                objColor.AnyColor = false;
                objColor.FullOpen = false;
                objColor.CustomColors = null;
                objColor.Color = sColor;
                // sColor changes only on OK; on cancel the caller's value is left as it was.
                if (objColor.ShowDialog(this) == DialogResult.OK)
                {
                    bool retVal = true;
                    sColor = objColor.Color;
                    return retVal;
                }
                else
                {
                    return false;
                }
            }
        }

        public void OnFolderTreeEnter(object sender, EventArgs e)
        {
        }

        public void OnFolderTreeLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each formatting handler passes one fixed value to a method of the current document; what
        /// each value does is decided by that method, so swapping values here changes what a button
        /// does.
        /// </summary>
        public void OnBoldClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyTextStyle(ChangeKind.Created);
        }
        public void OnUnderlineClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyTextStyle(ChangeKind.Deleted);
        }
        public void OnItalicClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyTextStyle(ChangeKind.Modified);
        }
        public void OnStrikethroughClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyTextStyle(ChangeKind.Renamed);
        }
        public void OnJustifyLeftClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyJustification(SortOrder2.Descending);
        }
        public void OnJustifyRightClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyJustification(SortOrder2.Grouped);
        }
        public void OnJustifyCenterClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyJustification(SortOrder2.None);
        }
        public void OnJustifyFullClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyJustification(SortOrder2.Ascending);
        }
        public void OnOrderListClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyList(DisplayMode.Compact);
        }
        public void OnNonOrderListClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.ApplyList(DisplayMode.Expanded);
        }
        public void OnIndentClick(object sender, EventArgs e)
        {
            Editor.CurrentDocument.ApplyIndent(Toggle.Off);
        }
        public void OnOutdentClick(object sender, EventArgs e)
        {
            Editor.CurrentDocument.ApplyIndent(Toggle.On);
        }
        public void OnCutClick(object sender, EventArgs e)
        {
            Editor.CurrentDocument.ApplyClipboard(Priority2.Low);
        }
        public void OnCopyClick(object sender, EventArgs e)
        {
            Editor.CurrentDocument.ApplyClipboard(Priority2.Normal);
        }
        public void OnPasteClick(object sender, EventArgs e)
        {
            Editor.CurrentDocument.ApplyClipboard(Priority2.High);
        }
        /// <summary>
        /// PickColor's result is not checked, but a cancelled dialog leaves c unchanged, so the
        /// same colour is set again; focus then returns to the document.
        /// </summary>
        public void OnTextColorClick(object sender, EventArgs e)
        {
            Color c = Editor.CurrentDocument.ForegroundColor;
            this.PickColor(ref c);
            Editor.CurrentDocument.ForegroundColor = c;
            Editor.CurrentDocument.Focus();
        }
        public void OnTextBackColorClick(object sender, EventArgs e)
        {
            Color c = Editor.CurrentDocument.BackgroundColor;
            this.PickColor(ref c);
            Editor.CurrentDocument.BackgroundColor = c;
            Editor.CurrentDocument.Focus();
        }
        public void OnCreateLinkClick(object sender, EventArgs e)
        {
                Editor.CurrentDocument.InsertLink();
        }

        /// <summary>
        /// Uses the clicked menu item's Text as the colour name.
        /// </summary>
        public void OnStyleMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            Editor.CurrentDocument.SetForeColor(m.Text);
        }

        public void OnBlockMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            Editor.CurrentDocument.SetBackColor(m.Text);
        }

        /// <summary>
        /// Ignores changes made by code; a user value is clamped to 1..7, so 9 is applied as 7 and
        /// 0 as 1, then cast to ErrorCode for the document.
        /// </summary>
        public void OnFontSizeChanged(object sender, EventArgs e)
        {
            if (UpdatingFontSize)
                return;
            int fontSize = int.Parse(FontSizeComboBox.Text.Trim());
            fontSize = fontSize < 1 ? 1 : fontSize;
            fontSize = fontSize > 7 ? 7 : fontSize;
            Editor.CurrentDocument.FontSize = (ErrorCode)fontSize;
        }

        /// <summary>
        /// Handles Editor.Tick and mirrors the document's state into the formatting strip. A sender
        /// that is not an HtmlEditor disables the strip and stops.
        /// </summary>
        public void OnEditorSelectionChanged(object sender, EventArgs e)
        {
            HtmlEditor htmlEdit = sender as HtmlEditor;

            if (htmlEdit == null)
            {
                this.HtmlEditorToolStrip.Enabled = false;
                return;
            }
            // With focus outside the editor, its document and both font boxes, the strip is
            // disabled, but the check marks below are still refreshed.
            if (!htmlEdit.Focused && !htmlEdit.Document.Focused && !FontSizeComboBox.Focused &&
                !FontComboBox.Focused)
                this.HtmlEditorToolStrip.Enabled = false;
            BoldButton.Checked = htmlEdit.IsBold();
            ItalicButton.Checked = htmlEdit.IsItalic();
            UnderlineButton.Checked = htmlEdit.IsUnderlined();
            StrikethroughButton.Checked = htmlEdit.IsStrikeThrough();
            JustifyCenterButton.Checked = htmlEdit.IsJustifiedCenter();
            JustifyLeftButton.Checked = htmlEdit.IsJustifiedLeft();
            JustifyRightButton.Checked = htmlEdit.IsJustifiedRight();
            JustifyFullButton.Checked = htmlEdit.IsJustifiedFull();
            OrderListButton.Checked = htmlEdit.IsOrderedList();
            NonOrderListButton.Checked = htmlEdit.IsUnorderedList();
            // The clipboard buttons are enabled by what the document allows at the current
            // selection.
            CopyButton.Enabled = htmlEdit.CanCopy();
            CutButton.Enabled = htmlEdit.CanCut();
            PasteButton.Enabled = htmlEdit.CanPaste();
            
            // Both sync calls skip a box that has focus, so a value being typed is not replaced.
            SyncFontSize(htmlEdit);
            
            SyncFontName(htmlEdit);
        }

        /// <summary>
        /// Components is disposed only when disposing is true; base.Dispose then disposes the form
        /// and its child controls.
        /// </summary>
        protected override void Dispose(bool diposing)
        {
            if (diposing && (this.Components != null))
            {
                this.Components.Dispose();
            }
            base.Dispose(diposing);
        }
    }
}
