/*
 * Modal dialog that asks for a filter name. OK closes with DialogResult.OK only when the trimmed
 * text is non-empty. Cancel, or Escape through CancelButton, closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
    /// <summary>
    /// Dialog asking for the name of a filter.
    /// </summary>
    public class FilterNameDialog : System.Windows.Forms.Form
    {
        public System.Windows.Forms.Button OkButton;
        public System.Windows.Forms.Label FilterLabel;
        public System.Windows.Forms.Button CancelDialogButton;
        public System.Windows.Forms.TextBox FilterNameBox;
        public System.ComponentModel.IContainer Components = null;


        public FilterNameDialog()
        {
            InitializeComponent();
        }

        public void OnOkClicked(object sender, System.EventArgs e)
        {
            // Trimming rejects names made only of whitespace, such as "   ", because their length
            // becomes 0.
            if (FilterNameBox.Text.Trim().Length == 0)
            {
                // DialogResult is left unset, so the form stays open for another try.
                MessageBox.Show("Please enter a name for the filter.");
            }
            else
                this.DialogResult = DialogResult.OK;
        }

        public void OnCancelClicked(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns Components, so the null check covers a container
            // that was never set.
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.OkButton = new System.Windows.Forms.Button();
            this.FilterLabel = new System.Windows.Forms.Label();
            this.FilterNameBox = new System.Windows.Forms.TextBox();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            OkButton.Location = new System.Drawing.Point(68, 39);
            OkButton.Name = "btnOK";
            OkButton.Size = new System.Drawing.Size(75, 23);
            OkButton.TabIndex = 1;
            OkButton.Text = "OK";
            OkButton.UseVisualStyleBackColor = true;
            OkButton.Click += new System.EventHandler(OnOkClicked);

            FilterLabel.AutoSize = true;
            FilterLabel.Location = new System.Drawing.Point(12, 12);
            FilterLabel.Name = "label1";
            FilterLabel.Size = new System.Drawing.Size(32, 13);
            FilterLabel.TabIndex = 1;
            FilterLabel.Text = "Filter:";

            FilterNameBox.Location = new System.Drawing.Point(57, 9);
            FilterNameBox.Name = "txtFilterName";
            FilterNameBox.Size = new System.Drawing.Size(223, 20);
            FilterNameBox.TabIndex = 0;

            CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelDialogButton.Location = new System.Drawing.Point(149, 39);
            CancelDialogButton.Name = "btnCancel";
            CancelDialogButton.Size = new System.Drawing.Size(75, 23);
            CancelDialogButton.TabIndex = 2;
            CancelDialogButton.Text = "Cancel";
            CancelDialogButton.UseVisualStyleBackColor = true;
            CancelDialogButton.Click += new System.EventHandler(OnCancelClicked);

            this.AcceptButton = OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.CancelButton = CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(292, 72);
            this.Controls.Add(FilterNameBox);
            this.Controls.Add(FilterLabel);
            this.Controls.Add(CancelDialogButton);
            this.Controls.Add(OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FilterNameInput";
            this.Text = "Filter Name";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
