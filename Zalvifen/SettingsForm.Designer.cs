namespace Zalvifen
{
    partial class SettingsForm
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        public System.ComponentModel.IContainer Components = null;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.IdleLockCheckBox = new System.Windows.Forms.CheckBox();
            this.MinutesLabel = new System.Windows.Forms.Label();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.FontComboBox = new System.Windows.Forms.ComboBox();
            this.FontLabel = new System.Windows.Forms.Label();
            this.GeneralGroupBox = new System.Windows.Forms.GroupBox();
            this.SyncFirefoxCheckBox = new System.Windows.Forms.CheckBox();
            this.ConfirmDeleteCheckBox = new System.Windows.Forms.CheckBox();
            this.SyncIeCheckBox = new System.Windows.Forms.CheckBox();
            this.SecurityGroupBox = new System.Windows.Forms.GroupBox();
            this.LockIntervalUpDown = new System.Windows.Forms.NumericUpDown();
            this.ChangePasswordButton = new System.Windows.Forms.Button();
            this.VerifyPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.OptionsPanel = new System.Windows.Forms.Panel();
            this.LastViewGroupBox = new System.Windows.Forms.GroupBox();
            this.ByNumberRadioButton = new System.Windows.Forms.RadioButton();
            this.ShowItemsLabel = new System.Windows.Forms.Label();
            this.MaxItemsUpDown = new System.Windows.Forms.NumericUpDown();
            this.ByDateRadioButton = new System.Windows.Forms.RadioButton();
            this.DaysLabel = new System.Windows.Forms.Label();
            this.DaysUpDown = new System.Windows.Forms.NumericUpDown();
            this.GeneralGroupBox.SuspendLayout();
            this.SecurityGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LockIntervalUpDown)).BeginInit();
            this.OptionsPanel.SuspendLayout();
            this.LastViewGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaxItemsUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysUpDown)).BeginInit();
            this.SuspendLayout();
            // chbxVerifyPwd
            this.IdleLockCheckBox.AutoSize = true;
            this.IdleLockCheckBox.Location = new System.Drawing.Point(15, 19);
            this.IdleLockCheckBox.Name = "chbxVerifyPwd";
            this.IdleLockCheckBox.Size = new System.Drawing.Size(156, 17);
            this.IdleLockCheckBox.TabIndex = 0;
            this.IdleLockCheckBox.Text = "Lock the PIM when inactive in";
            this.IdleLockCheckBox.UseVisualStyleBackColor = true;
            // lblMinutes
            this.MinutesLabel.AutoSize = true;
            this.MinutesLabel.Location = new System.Drawing.Point(290, 21);
            this.MinutesLabel.Name = "lblMinutes";
            this.MinutesLabel.Size = new System.Drawing.Size(43, 13);
            this.MinutesLabel.TabIndex = 2;
            this.MinutesLabel.Text = "minutes";
            // btnSave
            this.OkButton.Location = new System.Drawing.Point(215, 383);
            this.OkButton.Name = "btnSave";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&OK";
            this.OkButton.UseVisualStyleBackColor = true;
            // btnCancel
            this.CancelButton.Location = new System.Drawing.Point(296, 383);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 8;
            this.CancelButton.Text = "&Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            // cbxFont
            this.FontComboBox.FormattingEnabled = true;
            this.FontComboBox.Location = new System.Drawing.Point(90, 14);
            this.FontComboBox.Name = "cbxFont";
            this.FontComboBox.Size = new System.Drawing.Size(234, 21);
            this.FontComboBox.TabIndex = 9;
            // lblFont
            this.FontLabel.AutoSize = true;
            this.FontLabel.Location = new System.Drawing.Point(15, 17);
            this.FontLabel.Name = "lblFont";
            this.FontLabel.Size = new System.Drawing.Size(71, 13);
            this.FontLabel.TabIndex = 10;
            this.FontLabel.Text = "Change Font:";
            // groupBox1
            this.GeneralGroupBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.GeneralGroupBox.Controls.Add(this.SyncFirefoxCheckBox);
            this.GeneralGroupBox.Controls.Add(this.ConfirmDeleteCheckBox);
            this.GeneralGroupBox.Controls.Add(this.SyncIeCheckBox);
            this.GeneralGroupBox.Controls.Add(this.FontComboBox);
            this.GeneralGroupBox.Controls.Add(this.FontLabel);
            this.GeneralGroupBox.Location = new System.Drawing.Point(12, 11);
            this.GeneralGroupBox.Name = "groupBox1";
            this.GeneralGroupBox.Size = new System.Drawing.Size(345, 117);
            this.GeneralGroupBox.TabIndex = 12;
            this.GeneralGroupBox.TabStop = false;
            this.GeneralGroupBox.Text = "General";
            // chbxAutoSyncFFBookmarks
            this.SyncFirefoxCheckBox.AutoSize = true;
            this.SyncFirefoxCheckBox.Location = new System.Drawing.Point(18, 62);
            this.SyncFirefoxCheckBox.Name = "chbxAutoSyncFFBookmarks";
            this.SyncFirefoxCheckBox.Size = new System.Drawing.Size(206, 17);
            this.SyncFirefoxCheckBox.TabIndex = 9;
            this.SyncFirefoxCheckBox.Text = "Automatically sync Firefox bookmarks";
            this.SyncFirefoxCheckBox.UseVisualStyleBackColor = true;
            // cbxConfirmDelete
            this.ConfirmDeleteCheckBox.AutoSize = true;
            this.ConfirmDeleteCheckBox.Location = new System.Drawing.Point(18, 39);
            this.ConfirmDeleteCheckBox.Name = "cbxConfirmDelete";
            this.ConfirmDeleteCheckBox.Size = new System.Drawing.Size(161, 17);
            this.ConfirmDeleteCheckBox.TabIndex = 11;
            this.ConfirmDeleteCheckBox.Text = "Confirm before deleting items";
            this.ConfirmDeleteCheckBox.UseVisualStyleBackColor = true;
            // chbxAutoSyncIEBookmarks
            this.SyncIeCheckBox.AutoSize = true;
            this.SyncIeCheckBox.Location = new System.Drawing.Point(18, 85);
            this.SyncIeCheckBox.Name = "chbxAutoSyncIEBookmarks";
            this.SyncIeCheckBox.Size = new System.Drawing.Size(185, 17);
            this.SyncIeCheckBox.TabIndex = 8;
            this.SyncIeCheckBox.Text = "Automatically sync IE bookmarks";
            this.SyncIeCheckBox.UseVisualStyleBackColor = true;
            // groupBox2
            this.SecurityGroupBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.SecurityGroupBox.Controls.Add(this.LockIntervalUpDown);
            this.SecurityGroupBox.Controls.Add(this.ChangePasswordButton);
            this.SecurityGroupBox.Controls.Add(this.VerifyPasswordCheckBox);
            this.SecurityGroupBox.Controls.Add(this.IdleLockCheckBox);
            this.SecurityGroupBox.Controls.Add(this.MinutesLabel);
            this.SecurityGroupBox.Location = new System.Drawing.Point(12, 246);
            this.SecurityGroupBox.Name = "groupBox2";
            this.SecurityGroupBox.Size = new System.Drawing.Size(345, 104);
            this.SecurityGroupBox.TabIndex = 13;
            this.SecurityGroupBox.TabStop = false;
            this.SecurityGroupBox.Text = "Security";
            // numLockTimes
            this.LockIntervalUpDown.Location = new System.Drawing.Point(172, 18);
            this.LockIntervalUpDown.Name = "numLockTimes";
            this.LockIntervalUpDown.Size = new System.Drawing.Size(117, 20);
            this.LockIntervalUpDown.TabIndex = 6;
            // btnChangePwd
            this.ChangePasswordButton.Location = new System.Drawing.Point(13, 68);
            this.ChangePasswordButton.Name = "btnChangePwd";
            this.ChangePasswordButton.Size = new System.Drawing.Size(134, 23);
            this.ChangePasswordButton.TabIndex = 4;
            this.ChangePasswordButton.Text = "Change Password";
            this.ChangePasswordButton.UseVisualStyleBackColor = true;
            this.ChangePasswordButton.Click += new System.EventHandler(OnChangePasswordClick);
            // cbxVerifyPwd
            this.VerifyPasswordCheckBox.AutoSize = true;
            this.VerifyPasswordCheckBox.Location = new System.Drawing.Point(15, 42);
            this.VerifyPasswordCheckBox.Name = "cbxVerifyPwd";
            this.VerifyPasswordCheckBox.Size = new System.Drawing.Size(283, 17);
            this.VerifyPasswordCheckBox.TabIndex = 3;
            this.VerifyPasswordCheckBox.Text = "Verify PIM password before accessing encrypted data.";
            this.VerifyPasswordCheckBox.UseVisualStyleBackColor = true;
            // panel1
            this.OptionsPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.OptionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.OptionsPanel.Controls.Add(this.LastViewGroupBox);
            this.OptionsPanel.Controls.Add(this.SecurityGroupBox);
            this.OptionsPanel.Controls.Add(this.GeneralGroupBox);
            this.OptionsPanel.Location = new System.Drawing.Point(12, 12);
            this.OptionsPanel.Name = "panel1";
            this.OptionsPanel.Size = new System.Drawing.Size(373, 365);
            this.OptionsPanel.TabIndex = 15;
            // groupBox3
            this.LastViewGroupBox.Controls.Add(this.ByNumberRadioButton);
            this.LastViewGroupBox.Controls.Add(this.ShowItemsLabel);
            this.LastViewGroupBox.Controls.Add(this.MaxItemsUpDown);
            this.LastViewGroupBox.Controls.Add(this.ByDateRadioButton);
            this.LastViewGroupBox.Controls.Add(this.DaysLabel);
            this.LastViewGroupBox.Controls.Add(this.DaysUpDown);
            this.LastViewGroupBox.Location = new System.Drawing.Point(12, 136);
            this.LastViewGroupBox.Name = "groupBox3";
            this.LastViewGroupBox.Size = new System.Drawing.Size(345, 100);
            this.LastViewGroupBox.TabIndex = 14;
            this.LastViewGroupBox.TabStop = false;
            this.LastViewGroupBox.Text = "Last Visted View";
            // rbtnByNumber
            this.ByNumberRadioButton.AutoSize = true;
            this.ByNumberRadioButton.Location = new System.Drawing.Point(41, 37);
            this.ByNumberRadioButton.Name = "rbtnByNumber";
            this.ByNumberRadioButton.Size = new System.Drawing.Size(121, 17);
            this.ByNumberRadioButton.TabIndex = 1;
            this.ByNumberRadioButton.TabStop = true;
            this.ByNumberRadioButton.Text = "By maximum number";
            this.ByNumberRadioButton.UseVisualStyleBackColor = true;
            // label2
            this.ShowItemsLabel.AutoSize = true;
            this.ShowItemsLabel.Location = new System.Drawing.Point(11, 18);
            this.ShowItemsLabel.Name = "label2";
            this.ShowItemsLabel.Size = new System.Drawing.Size(158, 13);
            this.ShowItemsLabel.TabIndex = 0;
            this.ShowItemsLabel.Text = "Show items on Last Visited view";
            // nudNumLV
            this.MaxItemsUpDown.Location = new System.Drawing.Point(166, 37);
            this.MaxItemsUpDown.Name = "nudNumLV";
            this.MaxItemsUpDown.Size = new System.Drawing.Size(120, 20);
            this.MaxItemsUpDown.TabIndex = 5;
            // rbtnByDate
            this.ByDateRadioButton.AutoSize = true;
            this.ByDateRadioButton.Location = new System.Drawing.Point(41, 59);
            this.ByDateRadioButton.Name = "rbtnByDate";
            this.ByDateRadioButton.Size = new System.Drawing.Size(80, 17);
            this.ByDateRadioButton.TabIndex = 2;
            this.ByDateRadioButton.TabStop = true;
            this.ByDateRadioButton.Text = "By previous";
            this.ByDateRadioButton.UseVisualStyleBackColor = true;
            // label3
            this.DaysLabel.AutoSize = true;
            this.DaysLabel.Location = new System.Drawing.Point(293, 61);
            this.DaysLabel.Name = "label3";
            this.DaysLabel.Size = new System.Drawing.Size(29, 13);
            this.DaysLabel.TabIndex = 7;
            this.DaysLabel.Text = "days";
            // nudLVdays
            this.DaysUpDown.Location = new System.Drawing.Point(166, 59);
            this.DaysUpDown.Name = "nudLVdays";
            this.DaysUpDown.Size = new System.Drawing.Size(120, 20);
            this.DaysUpDown.TabIndex = 6;
            // SettingsForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 420);
            this.Controls.Add(this.OptionsPanel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Name = "SettingsForm";
            this.Text = "Settings";
            this.GeneralGroupBox.ResumeLayout(false);
            this.GeneralGroupBox.PerformLayout();
            this.SecurityGroupBox.ResumeLayout(false);
            this.SecurityGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LockIntervalUpDown)).EndInit();
            this.OptionsPanel.ResumeLayout(false);
            this.LastViewGroupBox.ResumeLayout(false);
            this.LastViewGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaxItemsUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysUpDown)).EndInit();
            this.ResumeLayout(false);
        }
        public System.Windows.Forms.CheckBox IdleLockCheckBox;
        public System.Windows.Forms.Label MinutesLabel;
        public System.Windows.Forms.Button OkButton;
        public new System.Windows.Forms.Button CancelButton;
        public System.Windows.Forms.ComboBox FontComboBox;
        public System.Windows.Forms.Label FontLabel;
        public System.Windows.Forms.GroupBox GeneralGroupBox;
        public System.Windows.Forms.GroupBox SecurityGroupBox;
        public System.Windows.Forms.Button ChangePasswordButton;
        public System.Windows.Forms.CheckBox VerifyPasswordCheckBox;
        public System.Windows.Forms.Panel OptionsPanel;
        public System.Windows.Forms.RadioButton ByDateRadioButton;
        public System.Windows.Forms.RadioButton ByNumberRadioButton;
        public System.Windows.Forms.Label ShowItemsLabel;
        public System.Windows.Forms.NumericUpDown LockIntervalUpDown;
        public System.Windows.Forms.NumericUpDown MaxItemsUpDown;
        public System.Windows.Forms.Label DaysLabel;
        public System.Windows.Forms.NumericUpDown DaysUpDown;
        public System.Windows.Forms.CheckBox ConfirmDeleteCheckBox;
        public System.Windows.Forms.CheckBox SyncFirefoxCheckBox;
        public System.Windows.Forms.CheckBox SyncIeCheckBox;
        public System.Windows.Forms.GroupBox LastViewGroupBox;
    }
}
