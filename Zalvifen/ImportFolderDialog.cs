/*
 * Lets the user pick a source directory and optionally name a folder after it. On OK it builds a
 * normal-priority copy task for that path, passes it to TraceHub.RecordMetric and closes with an
 * OK result. Cancel closes with a Cancel result, so the caller can tell which button ended the
 * dialog.
 */
namespace Zalvifen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;

    public class ImportFolderDialog : Form
    {
        public System.Windows.Forms.TextBox PathTextBox;
        public Label FolderLabel;
        public Button SelectButton;
        public CheckBox CreateFolderCheckBox;
        public TextBox PimFolderTextBox;
        public Button OkButton;
        public new Button CancelButton;

        public int ImportFlagsValue = 2097152;
        public IContainer Components = null;

        public ImportFolderDialog()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this font replaces whatever the designer gave the
            // form.
            Font = PimSettingsStore.PimFont;
        }

        public int ImportFlags
        {
            get
            {
                return ImportFlagsValue;
            }
            set
            {
                ImportFlagsValue = value;
            }
        }

        /// <summary>
        /// Runs on every change of the check state. It enables the name box and fills it with the
        /// last segment of the path text, so C:\Data\Mail gives Mail.
        /// </summary>
        public void HandleCreateFolderChanged(object sender, EventArgs e)
        {
            PimFolderTextBox.Enabled = true;
            PimFolderTextBox.Text = System.IO.Path.GetFileName(PathTextBox.Text);
        }

        /// <summary>
        /// The path box changes only when the browser closes with OK, and the browser is disposed
        /// whether or not OK was chosen.
        /// </summary>
        public void HandleSelectClick(object sender, EventArgs e)
        {
            FolderBrowserDialog wOpenFolder = new FolderBrowserDialog();
            if (wOpenFolder.ShowDialog() == DialogResult.OK)
                PathTextBox.Text = wOpenFolder.SelectedPath;

            wOpenFolder.Dispose();
        }

        /// <summary>
        /// The task is passed on first, and then setting DialogResult closes the modal dialog.
        /// </summary>
        public void HandleOkClick(object sender, EventArgs e)
        {
            FileCopyTask wFSF = new FileCopyTask();
            wFSF.SourcePath = PathTextBox.Text;
            wFSF.Mode = Priority.Normal;

            TraceHub.RecordMetric(wFSF);
            // Setting DialogResult on a modal form hides it and returns this value from
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        public void HandleCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.PathTextBox = new System.Windows.Forms.TextBox();
            this.FolderLabel = new System.Windows.Forms.Label();
            this.SelectButton = new System.Windows.Forms.Button();
            this.CreateFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.PimFolderTextBox = new System.Windows.Forms.TextBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtPath
            // 
            this.PathTextBox.Location = new System.Drawing.Point(116, 13);
            this.PathTextBox.Name = "txtPath";
            this.PathTextBox.Size = new System.Drawing.Size(174, 20);
            this.PathTextBox.TabIndex = 0;
            // 
            // label1
            // 
            this.FolderLabel.AutoSize = true;
            this.FolderLabel.Location = new System.Drawing.Point(7, 16);
            this.FolderLabel.Name = "label1";
            this.FolderLabel.Size = new System.Drawing.Size(106, 13);
            this.FolderLabel.TabIndex = 1;
            this.FolderLabel.Text = "Folder to Import From";
            // 
            // btnSelect
            // 
            this.SelectButton.Location = new System.Drawing.Point(296, 12);
            this.SelectButton.Name = "btnSelect";
            this.SelectButton.Size = new System.Drawing.Size(54, 23);
            this.SelectButton.TabIndex = 2;
            this.SelectButton.Text = "Select";
            this.SelectButton.UseVisualStyleBackColor = true;
            this.SelectButton.Click += new System.EventHandler(this.HandleSelectClick);
            // 
            // chkCreateFolder
            // 
            this.CreateFolderCheckBox.AutoSize = true;
            this.CreateFolderCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CreateFolderCheckBox.Location = new System.Drawing.Point(6, 43);
            this.CreateFolderCheckBox.Name = "chkCreateFolder";
            this.CreateFolderCheckBox.Size = new System.Drawing.Size(98, 17);
            this.CreateFolderCheckBox.TabIndex = 3;
            this.CreateFolderCheckBox.Text = "Create a Folder";
            this.CreateFolderCheckBox.UseVisualStyleBackColor = true;
            this.CreateFolderCheckBox.CheckedChanged +=
                new System.EventHandler(this.HandleCreateFolderChanged);
            // 
            // txtPimFolder
            // 
            this.PimFolderTextBox.Enabled = false;
            this.PimFolderTextBox.Location = new System.Drawing.Point(116, 41);
            this.PimFolderTextBox.Name = "txtPimFolder";
            this.PimFolderTextBox.Size = new System.Drawing.Size(234, 20);
            this.PimFolderTextBox.TabIndex = 0;
            // 
            // btnOK
            // 
            this.OkButton.Location = new System.Drawing.Point(102, 70);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new System.Drawing.Size(70, 23);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.HandleOkClick);
            // 
            // btnCancel
            // 
            this.CancelButton.Location = new System.Drawing.Point(191, 70);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(70, 23);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // ImportFS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(362, 99);
            this.Controls.Add(this.CreateFolderCheckBox);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.SelectButton);
            this.Controls.Add(this.FolderLabel);
            this.Controls.Add(this.PimFolderTextBox);
            this.Controls.Add(this.PathTextBox);
            this.FormBorderStyle = 
                System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImportFS";
            this.Text = "ImportFS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
