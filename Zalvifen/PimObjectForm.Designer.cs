namespace Zalvifen
{
    partial class PimObjectForm
    {
        

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.SaveButton = new System.Windows.Forms.ToolStripButton();
            this.SaveCloseButton = new System.Windows.Forms.ToolStripButton();
            this.OkButton = new System.Windows.Forms.ToolStripButton();
            this.CancelButton = new System.Windows.Forms.ToolStripButton();
            this.ShowRelationsButton = new System.Windows.Forms.ToolStripButton();
            this.EncryptButton = new System.Windows.Forms.ToolStripButton();
            this.AddToFolderButton = new System.Windows.Forms.ToolStripButton();
            this.PrintButton = new System.Windows.Forms.ToolStripSplitButton();
            this.SaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.HtmlEditorToolStrip = new System.Windows.Forms.ToolStrip();
            this.FontSizeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.FontComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.CutButton = new System.Windows.Forms.ToolStripButton();
            this.CopyButton = new System.Windows.Forms.ToolStripButton();
            this.PasteButton = new System.Windows.Forms.ToolStripButton();
            this.FourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.BoldButton = new System.Windows.Forms.ToolStripButton();
            this.ItalicButton = new System.Windows.Forms.ToolStripButton();
            this.UnderlineButton = new System.Windows.Forms.ToolStripButton();
            this.StrikethroughButton = new System.Windows.Forms.ToolStripButton();
            this.FirstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.CreateLinkButton = new System.Windows.Forms.ToolStripButton();
            this.JustifyLeftButton = new System.Windows.Forms.ToolStripButton();
            this.JustifyRightButton = new System.Windows.Forms.ToolStripButton();
            this.JustifyCenterButton = new System.Windows.Forms.ToolStripButton();
            this.JustifyFullButton = new System.Windows.Forms.ToolStripButton();
            this.SecondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.OrderListButton = new System.Windows.Forms.ToolStripButton();
            this.NonOrderListButton = new System.Windows.Forms.ToolStripButton();
            this.ThirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.IndentButton = new System.Windows.Forms.ToolStripButton();
            this.OutdentButton = new System.Windows.Forms.ToolStripButton();
            this.TextColorButton = new System.Windows.Forms.ToolStripButton();
            this.TextBackColorButton = new System.Windows.Forms.ToolStripButton();
            this.FifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.FolderTree = new Zalvifen.PimObjectFolders();
            this.Splitter = new Zalvifen.GripperSplitContainer();
            this.MainToolStrip.SuspendLayout();
            this.HtmlEditorToolStrip.SuspendLayout();
            this.SuspendLayout();
            this.Splitter.Panel1.SuspendLayout();
            this.Splitter.Panel2.SuspendLayout();
            this.Splitter.SuspendLayout();
            // 
            // toolStrip
            // 
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveButton,
            this.SaveCloseButton,
            this.OkButton,
            this.CancelButton,
            this.ShowRelationsButton,
            this.EncryptButton,
            this.AddToFolderButton,
            this.PrintButton});
            this.MainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.MainToolStrip.Name = "toolStrip";
            this.MainToolStrip.Size = new System.Drawing.Size(586, 25);
            this.MainToolStrip.TabIndex = 0;
            this.MainToolStrip.Text = "toolStrip1";
            // 
            // tbtnSave
            // 
            this.SaveButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.save16));
            this.SaveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveButton.Name = "tbtnSave";
            this.SaveButton.Size = new System.Drawing.Size(51, 22);
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // tbtnSaveClose
            // 
            this.SaveCloseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveCloseButton.Image = global::Zalvifen.Pim.Properties.Resources.saveClose16;
            this.SaveCloseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveCloseButton.Name = "tbtnSaveClose";
            this.SaveCloseButton.Size = new System.Drawing.Size(23, 22);
            this.SaveCloseButton.Text = "Save & Close";
            this.SaveCloseButton.ToolTipText = "Save & Close";
            this.SaveCloseButton.Click += new System.EventHandler(this.OnSaveAndCloseClick);
            // 
            // tbtnOK
            // 
            this.OkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OkButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.ok16));
            this.OkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OkButton.Name = "tbtnOK";
            this.OkButton.Size = new System.Drawing.Size(23, 22);
            this.OkButton.Text = "toolStripButton1";
            this.OkButton.Visible = false;
            this.OkButton.Click += new System.EventHandler(this.OnOkClick);
            // 
            // tbtnCancel
            // 
            this.CancelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CancelButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.cancel16));
            this.CancelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CancelButton.Name = "tbtnCancel";
            this.CancelButton.Size = new System.Drawing.Size(23, 22);
            this.CancelButton.Text = "toolStripButton1";
            this.CancelButton.Visible = false;
            this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // tbtnShowRelations
            // 
            this.ShowRelationsButton.CheckOnClick = true;
            this.ShowRelationsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowRelationsButton.Image = global::Zalvifen.Pim.Properties.Resources.related;
            this.ShowRelationsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ShowRelationsButton.Name = "tbtnShowRelations";
            this.ShowRelationsButton.Size = new System.Drawing.Size(23, 22);
            this.ShowRelationsButton.Text = "Show Relations";
            this.ShowRelationsButton.Click += new System.EventHandler(this.OnShowRelationsClick);
            // 
            // tbtnEncrypt
            // 
            this.EncryptButton.CheckOnClick = true;
            this.EncryptButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EncryptButton.Image = global::Zalvifen.Pim.Properties.Resources.plock.ToBitmap();
            this.EncryptButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.EncryptButton.Name = "tbtnEncrypt";
            this.EncryptButton.Size = new System.Drawing.Size(23, 22);
            this.EncryptButton.Text = "Show Encrypted Fields";
            this.EncryptButton.Click += new System.EventHandler(this.OnEncryptClick);
            // 
            // tbtnAddToFolder
            // 
            this.AddToFolderButton.CheckOnClick = true;
            this.AddToFolderButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddToFolderButton.Image = global::Zalvifen.Pim.Properties.Resources.addToFolder;
            this.AddToFolderButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddToFolderButton.Name = "tbtnAddToFolder";
            this.AddToFolderButton.Size = new System.Drawing.Size(23, 22);
            this.AddToFolderButton.Text = "Add to Folder";
            this.AddToFolderButton.Click += new System.EventHandler(this.OnAddToFolderClick);
            // 
            // tbtnPrint
            // 
            this.PrintButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PrintButton.Image = global::Zalvifen.Pim.Properties.Resources.print;
            this.PrintButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.PrintButton.Name = "tbtnPrint";
            this.PrintButton.Size = new System.Drawing.Size(32, 22);
            this.PrintButton.Text = "Print";
            this.PrintButton.ButtonClick += new System.EventHandler(this.OnPrintClick);
            this.PrintButton.DropDownOpening += new System.EventHandler(this.OnPrintDropDownOpening);
            // 
            // splitContainer
            // 
            this.Splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Splitter.Location = new System.Drawing.Point(0, 0);
            this.Splitter.Name = "splitContainer";
            this.Splitter.TabIndex = 2;
            this.Splitter.TabStop = false;
            this.Splitter.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // splitContainer.Panel1
            // 
            this.Splitter.Panel1.Padding = new System.Windows.Forms.Padding(4);
            // 
            // splitContainer.Panel2
            // 
            this.Splitter.Panel2.Controls.Add(this.FolderTree);
            this.Splitter.Panel2.Padding = new System.Windows.Forms.Padding(4);
            this.Splitter.Size = new System.Drawing.Size(728, 444);
            this.Splitter.Panel2MinSize = 50;
            this.Splitter.SplitterDistance = 528;
            this.Splitter.Panel2Collapsed = true;
            // 
            // htmlEditorToolStrip
            // 
            this.HtmlEditorToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FontComboBox,
            this.FontSizeComboBox,
            this.BoldButton,
            this.ItalicButton,
            this.UnderlineButton,
            this.StrikethroughButton,
            this.FirstSeparator,
            this.TextColorButton,
            this.TextBackColorButton,
            this.FourthSeparator,
            this.CreateLinkButton,
            this.JustifyLeftButton,
            this.JustifyRightButton,
            this.JustifyCenterButton,
            this.JustifyFullButton,
            this.SecondSeparator,
            this.OrderListButton,
            this.NonOrderListButton,
            this.ThirdSeparator,
            this.IndentButton,
            this.OutdentButton,
            this.FifthSeparator,
            this.CutButton,
            this.CopyButton,
            this.PasteButton});
            this.HtmlEditorToolStrip.Location = new System.Drawing.Point(0, 25);
            this.HtmlEditorToolStrip.Name = "htmlEditorToolStrip";
            this.HtmlEditorToolStrip.Size = new System.Drawing.Size(399, 29);
            this.HtmlEditorToolStrip.TabIndex = 6;
            this.HtmlEditorToolStrip.Text = "htmlEditorToolStrip";
            // 
            // fontComboBox
            // 
            this.FontComboBox.Name = "fontComboBox";
            this.FontComboBox.Size = new System.Drawing.Size(121, 25);
            this.FontComboBox.ToolTipText = "Font";
            // 
            // fontSizeComboBox
            // 
            this.FontSizeComboBox.Name = "fontSizeComboBox";
            this.FontSizeComboBox.Size = new System.Drawing.Size(20, 25);
            this.FontSizeComboBox.ToolTipText = "Font Size";
            this.FontSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnFontSizeChanged);
            // 
            // tlbtnEditCut
            // 
            this.CutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CutButton.Image = global::Zalvifen.Pim.Properties.Resources.cut;
            this.CutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CutButton.Name = "tlbtnEditCut";
            this.CutButton.Size = new System.Drawing.Size(26, 26);
            this.CutButton.Text = "Cut";
            this.CutButton.Click += new System.EventHandler(this.OnCutClick);
            // 
            // tlbtnEditCopy
            // 
            this.CopyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyButton.Image = global::Zalvifen.Pim.Properties.Resources.copy;
            this.CopyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CopyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CopyButton.Name = "tlbtnEditCopy";
            this.CopyButton.Size = new System.Drawing.Size(26, 26);
            this.CopyButton.Text = "Copy";
            this.CopyButton.Click += new System.EventHandler(this.OnCopyClick);
            // 
            // tlbtnEditPaste
            // 
            this.PasteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PasteButton.Image = global::Zalvifen.Pim.Properties.Resources.paste;
            this.PasteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.PasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PasteButton.Name = "tlbtnEditPaste";
            this.PasteButton.Size = new System.Drawing.Size(26, 26);
            this.PasteButton.Text = "Paste";
            this.PasteButton.Click += new System.EventHandler(this.OnPasteClick);
            // 
            // toolStripSeparator4
            // 
            this.FourthSeparator.Name = "toolStripSeparator4";
            this.FourthSeparator.Size = new System.Drawing.Size(6, 29);
            // 
            // tlbtnBold
            // 
            this.BoldButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BoldButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.bold));
            this.BoldButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.BoldButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BoldButton.Name = "tlbtnBold";
            this.BoldButton.Size = new System.Drawing.Size(26, 26);
            this.BoldButton.Text = "bold";
            this.BoldButton.ToolTipText = "Bold";
            this.BoldButton.Click += new System.EventHandler(this.OnBoldClick);
            // 
            // tlbtnItalic
            // 
            this.ItalicButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ItalicButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.italic));
            this.ItalicButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ItalicButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ItalicButton.Name = "tlbtnItalic";
            this.ItalicButton.Size = new System.Drawing.Size(26, 26);
            this.ItalicButton.Text = "Italic";
            this.ItalicButton.Click += new System.EventHandler(this.OnItalicClick);
            // 
            // tlbtnUnderline
            // 
            this.UnderlineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UnderlineButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.under));
            this.UnderlineButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.UnderlineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.UnderlineButton.Name = "tlbtnUnderline";
            this.UnderlineButton.Size = new System.Drawing.Size(26, 26);
            this.UnderlineButton.Text = "Underline";
            this.UnderlineButton.Click += new System.EventHandler(this.OnUnderlineClick);
            // 
            // tlbtnStrikethrough
            // 
            this.StrikethroughButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StrikethroughButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.strike));
            this.StrikethroughButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.StrikethroughButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StrikethroughButton.Name = "tlbtnStrikethrough";
            this.StrikethroughButton.Size = new System.Drawing.Size(26, 26);
            this.StrikethroughButton.Text = "Strikethrough";
            this.StrikethroughButton.Click += new System.EventHandler(this.OnStrikethroughClick);
            // 
            // toolStripSeparator1
            // 
            this.FirstSeparator.Name = "toolStripSeparator1";
            this.FirstSeparator.Size = new System.Drawing.Size(6, 29);
            // 
            // tlbtnCreateLink
            // 
            this.CreateLinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CreateLinkButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.wlink));
            this.CreateLinkButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CreateLinkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CreateLinkButton.Name = "tlbtnCreateLink";
            this.CreateLinkButton.Size = new System.Drawing.Size(26, 26);
            this.CreateLinkButton.Text = "HyperLink";
            this.CreateLinkButton.Click += new System.EventHandler(this.OnCreateLinkClick);
            // 
            // tlbtnJustifyLeft
            // 
            this.JustifyLeftButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.JustifyLeftButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.aleft));
            this.JustifyLeftButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.JustifyLeftButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.JustifyLeftButton.Name = "tlbtnJustifyLeft";
            this.JustifyLeftButton.Size = new System.Drawing.Size(26, 26);
            this.JustifyLeftButton.Text = "Justify Left";
            this.JustifyLeftButton.Click += new System.EventHandler(this.OnJustifyLeftClick);
            // 
            // tlbtnJustifyRight
            // 
            this.JustifyRightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.JustifyRightButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.aright));
            this.JustifyRightButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.JustifyRightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.JustifyRightButton.Name = "tlbtnJustifyRight";
            this.JustifyRightButton.Size = new System.Drawing.Size(26, 26);
            this.JustifyRightButton.Text = "Justify Right";
            this.JustifyRightButton.Click += new System.EventHandler(this.OnJustifyRightClick);
            // 
            // tlbtnJustifyCenter
            // 
            this.JustifyCenterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.JustifyCenterButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.center));
            this.JustifyCenterButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.JustifyCenterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.JustifyCenterButton.Name = "tlbtnJustifyCenter";
            this.JustifyCenterButton.Size = new System.Drawing.Size(26, 26);
            this.JustifyCenterButton.Text = "Justify Center";
            this.JustifyCenterButton.Click += new System.EventHandler(this.OnJustifyCenterClick);
            // 
            // tlbtnJustifyFull
            // 
            this.JustifyFullButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.JustifyFullButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.full));
            this.JustifyFullButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.JustifyFullButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.JustifyFullButton.Name = "tlbtnJustifyFull";
            this.JustifyFullButton.Size = new System.Drawing.Size(26, 26);
            this.JustifyFullButton.Text = "Justify Full";
            this.JustifyFullButton.Click += new System.EventHandler(this.OnJustifyFullClick);
            // 
            // toolStripSeparator2
            // 
            this.SecondSeparator.Name = "toolStripSeparator2";
            this.SecondSeparator.Size = new System.Drawing.Size(6, 29);
            // 
            // tlbtnOrderList
            // 
            this.OrderListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OrderListButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.nlist));
            this.OrderListButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.OrderListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OrderListButton.Name = "tlbtnOrderList";
            this.OrderListButton.Size = new System.Drawing.Size(26, 26);
            this.OrderListButton.Text = "Numbering";
            this.OrderListButton.Click += new System.EventHandler(this.OnOrderListClick);
            // 
            // tlbtnNonOrderList
            // 
            this.NonOrderListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NonOrderListButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.blist));
            this.NonOrderListButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.NonOrderListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NonOrderListButton.Name = "tlbtnNonOrderList";
            this.NonOrderListButton.Size = new System.Drawing.Size(26, 26);
            this.NonOrderListButton.Text = "Bullets";
            this.NonOrderListButton.Click += new System.EventHandler(this.OnNonOrderListClick);
            // 
            // toolStripSeparator3
            // 
            this.ThirdSeparator.Name = "toolStripSeparator3";
            this.ThirdSeparator.Size = new System.Drawing.Size(6, 29);
            // 
            // tlbtnIndent
            // 
            this.IndentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.IndentButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.iright));
            this.IndentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.IndentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.IndentButton.Name = "tlbtnIndent";
            this.IndentButton.Size = new System.Drawing.Size(26, 26);
            this.IndentButton.Text = "Increate Indent";
            this.IndentButton.Click += new System.EventHandler(this.OnIndentClick);
            // 
            // tlbtnOutdent
            // 
            this.OutdentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OutdentButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.ileft));
            this.OutdentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.OutdentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OutdentButton.Name = "tlbtnOutdent";
            this.OutdentButton.Size = new System.Drawing.Size(26, 26);
            this.OutdentButton.Text = "Decrease Indent";
            this.OutdentButton.Click += new System.EventHandler(this.OnOutdentClick);
            // 
            // tlbtnTextColor
            // 
            this.TextColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TextColorButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.textcolor));
            this.TextColorButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TextColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TextColorButton.Name = "tlbtnTextColor";
            this.TextColorButton.Size = new System.Drawing.Size(35, 26);
            this.TextColorButton.Text = "Texting Color";
            this.TextColorButton.Click += new System.EventHandler(this.OnTextColorClick);
            // 
            // tlbtnTextBackColor
            // 
            this.TextBackColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TextBackColorButton.Image = ((System.Drawing.Image)(Pim.Properties.Resources.backcolor));
            this.TextBackColorButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TextBackColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TextBackColorButton.Name = "tlbtnTextBackColor";
            this.TextBackColorButton.Size = new System.Drawing.Size(35, 26);
            this.TextBackColorButton.Text = "Highlight";
            this.TextBackColorButton.Click += new System.EventHandler(this.OnTextBackColorClick);
            // 
            // toolStripSeparator5
            // 
            this.FifthSeparator.Name = "toolStripSeparator5";
            this.FifthSeparator.Size = new System.Drawing.Size(6, 29);
            // 
            // pimObjectFolders
            // 
            this.FolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FolderTree.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.FolderTree.Location = new System.Drawing.Point(0, 0);
            this.FolderTree.Margin = new System.Windows.Forms.Padding(0);
            this.FolderTree.Name = "pimObjectFolders";
            this.FolderTree.CaptionVisible = true;
            this.FolderTree.Active = false;
            this.FolderTree.Size = new System.Drawing.Size(184, 384);
            this.FolderTree.TabIndex = 0;
            this.FolderTree.Enter += new System.EventHandler(this.OnFolderTreeEnter);
            this.FolderTree.Leave += new System.EventHandler(this.OnFolderTreeLeave);
            // 
            // PimObjectForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 414);
            this.Controls.Add(this.HtmlEditorToolStrip);
            this.Controls.Add(this.Splitter);
            this.Controls.Add(this.MainToolStrip);
            this.KeyPreview = true;
            this.Name = "PimObject";
            this.Text = "PimObject";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFormKeyUp);
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.HtmlEditorToolStrip.ResumeLayout(false);
            this.HtmlEditorToolStrip.PerformLayout();
            this.Splitter.Panel1.ResumeLayout(false);
            this.Splitter.Panel2.ResumeLayout(false);
            this.Splitter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
