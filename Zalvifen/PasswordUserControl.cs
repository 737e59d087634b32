/*
 * A WinForms control that serves four account tasks, picked by the Mode property: log on (Normal,
 * "Log On"), create an account (Hidden, "Create"), change a password (Selected, "Change") and
 * verify the active user (Locked, "Verify"). On load it reads the AccountService user count. With
 * no users it shows only the welcome panel, whose Next button moves to account creation. With
 * exactly one user it fills in and locks the account box. In Normal mode it then decrypts the
 * stored settings pair and passes it to TryRename. OkClicked branches on the mode and, on success,
 * raises Completed and may store the credentials encrypted through SaveCredentials.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Text;
using Zalvifen.Pim;

namespace Zalvifen {
    public class PasswordUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Backing delegate for the Completed event; the add and remove accessors combine into it,
        /// and it stays null until a handler is attached.
        /// </summary>
        public System.EventHandler CompletedCallbacks;

        /// <summary>
        /// These row offsets are captured once, in the constructor. The Mode setter moves labels,
        /// boxes and buttons onto them, so visible rows stack without the gap a hidden row would
        /// leave.
        /// </summary>
        public int AccountRowTop;

        public int FirstRowTop;

        public int SecondRowTop;

        public int ThirdRowTop;

        public int ButtonRowTop;

        public int ErrorRowTop;

        /// <summary>
        /// Backing field for Mode. Assigning it directly skips the control rearrangement done in
        /// the Mode setter, while OnLoad and OkClicked read it to choose their behaviour.
        /// </summary>
        public ItemState CurrentMode;

        public System.Windows.Forms.Label PasswordLabel;

        public System.Windows.Forms.TextBox PasswordBox;

        public System.Windows.Forms.Button OkButton;

        public System.Windows.Forms.CheckBox RememberCheckBox;

        public System.Windows.Forms.Label ErrorLabel;

        public System.Windows.Forms.Label AccountLabel;

        public System.Windows.Forms.TextBox AccountBox;

        public System.Windows.Forms.TextBox RetypeBox;

        public System.Windows.Forms.Label RetypeLabel;

        public System.Windows.Forms.Button CancelButton;

        public System.Windows.Forms.TextBox OldPasswordBox;

        public System.Windows.Forms.Label OldLabel;

        public System.Windows.Forms.Panel MainPanel;

        public System.Windows.Forms.Panel WelcomePanel;

        public System.Windows.Forms.Button NextButton;

        public System.Windows.Forms.Label WelcomeLabel;

        /// <summary>
        /// Disposed with the control when it is set; InitializeComponent does not assign it, so
        /// here it stays null and Dispose skips it.
        /// </summary>
        public System.ComponentModel.IContainer Components = null;

        public PasswordUserControl()
        {
            // The offsets are read only after InitializeComponent, because the controls do not
            // exist before it runs. With the designer positions, FirstRowTop=43, SecondRowTop=70,
            // ThirdRowTop=97, ButtonRowTop=124 and ErrorRowTop=151.
            this.InitializeComponent();
            this.AccountRowTop = this.AccountBox.Top;
            this.FirstRowTop = this.OldPasswordBox.Top;
            this.SecondRowTop = this.PasswordBox.Top;
            this.ThirdRowTop = this.RetypeBox.Top;
            this.ButtonRowTop = this.OkButton.Top;
            this.ErrorRowTop = this.ErrorLabel.Top;
        }

        public event System.EventHandler Completed
        {
            add
            {
                this.CompletedCallbacks += value;
            }
            remove
            {
                this.CompletedCallbacks -= value;
            }
        }

        public virtual void RaiseCompleted()
        {
            // Calls every attached handler with this control as sender; with no handler the
            // delegate is null and nothing happens.
            if ((object)this.CompletedCallbacks != null) this.CompletedCallbacks.Invoke((object)this, System.EventArgs.Empty);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            AccountService accountService;
            int total;
            WorkingCollectionBase users;
            string userName;
            DpapiProtector protector;
            byte[] storedPassword;
            byte[] passwordBytes;
            string password;
            byte[] storedUser;
            byte[] userBytes;
            string user;
            // In the designer this skips all service and settings access.
            if (this.DesignMode) return;
            // If the current state is not an AccountService, both count checks fail and the code
            // goes straight to the mode check without filling in the account.
            accountService = GlobalState.CurrentState as AccountService;
            // With no users yet, only the welcome panel is shown; NextClicked later swaps the
            // panels and switches to account creation.
            if ((object)accountService != null && accountService.UserCount == 0)
            {
                this.MainPanel.Visible = false;
                this.WelcomePanel.Visible = true;
            }
            else
            {
                // With a single user, the first row's "username" value is shown and the box is
                // disabled, so that account is the only one offered.
                if ((object)accountService != null && accountService.UserCount == 1)
                {
                    users = accountService.QueryUsers(0, 10, out total);
                    userName = (string)users[0]["username"];
                    this.AccountBox.Text = userName;
                    this.AccountBox.Enabled = false;
                }
                // The automatic attempt runs only in Normal mode. If either stored setting is null
                // or empty it stops here and leaves the form for manual entry.
                if (this.CurrentMode == ItemState.Normal)
                {
                    if (string.IsNullOrEmpty(Pim.Properties.Settings.Default.user)) return;
                    if (string.IsNullOrEmpty(Pim.Properties.Settings.Default.password)) return;
                    // These steps reverse SaveCredentials: the setting text is parsed back as an
                    // "image" byte array, decrypted with the same protector setup, then decoded to
                    // a string.
                    protector = new DpapiProtector(SortDirection.Descending);
                    storedPassword = (byte[])DataTypeUtil.ParseValue("image", Pim.Properties.Settings.Default.password);
                    passwordBytes = protector.Decrypt(storedPassword);
                    password = ValueCodec.BytesToString(passwordBytes);
                    storedUser = (byte[])DataTypeUtil.ParseValue("image", Pim.Properties.Settings.Default.user);
                    userBytes = protector.Decrypt(storedUser);
                    user = ValueCodec.BytesToString(userBytes);
                    // If the stored pair is accepted, Completed is raised during load; otherwise
                    // nothing is shown and the form waits for input.
                    if (GlobalState.CurrentState.TryRename(user, password)) this.RaiseCompleted();
                }
            }
        }

        /// <summary>
        /// User and password are encrypted separately with the protector setup OnLoad uses. Each
        /// ciphertext is formatted as "image" text and both are saved to settings. OnLoad depends
        /// on this encode, encrypt, format order to undo it.
        /// </summary>
        public static void SaveCredentials(string user, string password)
        {
            DpapiProtector protector = new DpapiProtector(SortDirection.Descending);
            byte[] userBytes = ValueCodec.StringToBytes(user);
            byte[] encryptedUser = protector.Encrypt(userBytes);
            string storedUser = DataTypeUtil.FormatValue("image", encryptedUser);
            byte[] passwordBytes = ValueCodec.StringToBytes(password);
            byte[] encryptedPassword = protector.Encrypt(passwordBytes);
            string storedPassword = DataTypeUtil.FormatValue("image", encryptedPassword);
            Pim.Properties.Settings.Default.user = storedUser;
            Pim.Properties.Settings.Default.password = storedPassword;
            Pim.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Setting Mode lays out the main panel for that mode: rows take the captured offsets from
        /// FirstRowTop down, and focus goes to the first field to fill. An ItemState value not
        /// handled below only stores the field.
        /// </summary>
        public ItemState Mode
        {
            get
            {
                return this.CurrentMode;
            }
            set
            {
                this.CurrentMode = value;
                if (this.CurrentMode == ItemState.Normal)
                {
                    this.OldLabel.Visible = false;
                    this.OldPasswordBox.Visible = false;
                    this.PasswordBox.Text = string.Empty;
                    this.RetypeLabel.Visible = false;
                    this.RetypeBox.Visible = false;
                    this.OkButton.Text = "Log On";
                    this.CancelButton.Text = "Cancel";
                    this.CancelButton.Visible = true;
                    this.RememberCheckBox.Visible = true;
                    // Log-on layout: password on the first row (43), remember box and buttons on
                    // the second (70), and the error label on the third (97).
                    this.PasswordLabel.Top = this.FirstRowTop;
                    this.PasswordBox.Top = this.FirstRowTop;
                    this.RememberCheckBox.Top = this.SecondRowTop;
                    this.OkButton.Top = this.SecondRowTop;
                    this.CancelButton.Top = this.SecondRowTop;
                    this.ErrorLabel.Top = this.ThirdRowTop;
                    this.AccountBox.Focus();
                }
                else if (this.CurrentMode == ItemState.Hidden)
                {
                    this.OkButton.Text = "Create";
                    this.CancelButton.Text = "Cancel";
                    this.AccountLabel.Visible = true;
                    this.AccountBox.Visible = true;
                    this.AccountBox.Enabled = true;
                    // Creation clears all the inputs and re-enables the account box, which OnLoad
                    // disables when exactly one user exists.
                    this.AccountBox.Text = string.Empty;
                    this.OldLabel.Visible = false;
                    this.OldPasswordBox.Visible = false;
                    this.PasswordLabel.Visible = true;
                    this.PasswordBox.Visible = true;
                    this.PasswordBox.Text = string.Empty;
                    this.RetypeLabel.Visible = true;
                    this.RetypeBox.Visible = true;
                    this.RetypeBox.Text = string.Empty;
                    this.RememberCheckBox.Visible = true;
                    this.PasswordLabel.Top = this.FirstRowTop;
                    this.PasswordBox.Top = this.FirstRowTop;
                    this.RetypeLabel.Top = this.SecondRowTop;
                    this.RetypeBox.Top = this.SecondRowTop;
                    // The retype box takes the second row, so the buttons drop to the third (97)
                    // and the error label to the button row (124).
                    this.RememberCheckBox.Top = this.ThirdRowTop;
                    this.OkButton.Top = this.ThirdRowTop;
                    this.CancelButton.Top = this.ThirdRowTop;
                    this.ErrorLabel.Top = this.ButtonRowTop;
                    this.AccountBox.Focus();
                }
                else if (this.CurrentMode == ItemState.Selected)
                {
                    this.AccountLabel.Visible = true;
                    this.AccountBox.Visible = true;
                    this.AccountBox.Enabled = false;
                    // A password change is for the active context's user, so the name is filled in
                    // and cannot be edited.
                    this.AccountBox.Text = GlobalState.ActiveContext.UserName;
                    this.OldLabel.Visible = true;
                    this.OldPasswordBox.Visible = true;
                    this.OldPasswordBox.Text = string.Empty;
                    this.PasswordLabel.Visible = true;
                    this.OldPasswordBox.Visible = true;
                    this.PasswordBox.Text = string.Empty;
                    this.RetypeLabel.Visible = true;
                    this.RetypeBox.Visible = true;
                    this.RetypeBox.Text = string.Empty;
                    this.OkButton.Text = "Change";
                    this.CancelButton.Text = "Cancel";
                    this.RememberCheckBox.Visible = true;
                    // All four rows are in use here, so the buttons and the error label go back to
                    // their designer positions (124 and 151).
                    this.OldLabel.Top = this.FirstRowTop;
                    this.OldPasswordBox.Top = this.FirstRowTop;
                    this.PasswordLabel.Top = this.SecondRowTop;
                    this.PasswordBox.Top = this.SecondRowTop;
                    this.RetypeLabel.Top = this.ThirdRowTop;
                    this.RetypeBox.Top = this.ThirdRowTop;
                    this.RememberCheckBox.Top = this.ButtonRowTop;
                    this.OkButton.Top = this.ButtonRowTop;
                    this.CancelButton.Top = this.ButtonRowTop;
                    this.ErrorLabel.Top = this.ErrorRowTop;
                    this.OldPasswordBox.Focus();
                }
                else if (this.CurrentMode == ItemState.Locked)
                {
                    this.AccountLabel.Visible = true;
                    this.AccountBox.Visible = true;
                    this.AccountBox.Enabled = false;
                    this.AccountBox.Text = GlobalState.ActiveContext.UserName;
                    this.OldLabel.Visible = false;
                    this.OldPasswordBox.Visible = false;
                    this.PasswordLabel.Visible = true;
                    this.PasswordBox.Visible = true;
                    this.PasswordBox.Text = string.Empty;
                    this.RetypeLabel.Visible = false;
                    this.RetypeBox.Visible = false;
                    this.OkButton.Text = "Verify";
                    this.OkButton.Visible = true;
                    this.CancelButton.Text = "Cancel";
                    this.CancelButton.Visible = true;
                    // Verification only checks the active user's password, so the remember box is
                    // hidden; OkClicked's Locked branch never saves credentials.
                    this.RememberCheckBox.Visible = false;
                    this.PasswordLabel.Top = this.FirstRowTop;
                    this.PasswordBox.Top = this.FirstRowTop;
                    this.RememberCheckBox.Top = this.SecondRowTop;
                    this.OkButton.Top = this.SecondRowTop;
                    this.CancelButton.Top = this.SecondRowTop;
                    this.ErrorLabel.Top = this.ThirdRowTop;
                    this.PasswordBox.Focus();
                }
            }
        }

        /// <summary>
        /// Each input accessor trims surrounding whitespace, so " abc " is compared and saved as
        /// "abc".
        /// </summary>
        public string AccountName
        {
            get
            {
                return this.AccountBox.Text.Trim();
            }
        }

        public string Password
        {
            get
            {
                return this.PasswordBox.Text.Trim();
            }
        }

        public string OldPassword
        {
            get
            {
                return this.OldPasswordBox.Text.Trim();
            }
        }

        public string RetypePassword
        {
            get
            {
                return this.RetypeBox.Text.Trim();
            }
        }

        /// <summary>
        /// Success in Normal, Hidden and Selected raises Completed first and then saves credentials
        /// when Remember is checked, so handlers run before the settings are written.
        /// </summary>
        public void OkClicked(object sender, System.EventArgs e)
        {
            string userName;
            if (this.CurrentMode == ItemState.Normal)
            {
                if (GlobalState.CurrentState.TryRename(this.AccountName, this.Password))
                {
                    this.RaiseCompleted();
                    if (this.RememberCheckBox.Checked) SaveCredentials(this.AccountName, this.Password);
                }
                else
                {
                    // The error label stays visible until PasswordTextChanged hides it on the next
                    // password edit.
                    this.ErrorLabel.Visible = true;
                }
            }
            else if (this.CurrentMode == ItemState.Hidden)
            {
                // The trimmed new password and its retype must match before OpenFolder is called;
                // the same account and password are then passed to TryRename.
                if (this.Password != this.RetypePassword)
                {
                    this.ErrorLabel.Visible = true;
                }
                else
                {
                    GlobalState.CurrentState.OpenFolder(this.AccountName, this.Password, string.Empty);
                    if (GlobalState.CurrentState.TryRename(this.AccountName, this.Password))
                    {
                        this.RaiseCompleted();
                        if (this.RememberCheckBox.Checked) SaveCredentials(this.AccountName, this.Password);
                    }
                    else
                    {
                        this.ErrorLabel.Visible = true;
                    }
                }
            }
            else if (this.CurrentMode == ItemState.Selected)
            {
                if (this.Password != this.RetypePassword)
                {
                    this.ErrorLabel.Visible = true;
                }
                else
                {
                    // TryMove receives the old and new passwords. Whether this branch succeeds is
                    // decided by the TryRename call that follows, with the new password.
                    GlobalState.CurrentState.TryMove(this.AccountName, this.OldPassword, this.Password);
                    if (GlobalState.CurrentState.TryRename(this.AccountName, this.Password))
                    {
                        this.RaiseCompleted();
                        if (this.RememberCheckBox.Checked) SaveCredentials(this.AccountName, this.Password);
                    }
                    else
                    {
                        this.ErrorLabel.Visible = true;
                    }
                }
            }
            else if (this.CurrentMode == ItemState.Locked)
            {
                // Here the active context's user name is used instead of the account box; on
                // failure the control stays as it is.
                userName = GlobalState.ActiveContext.UserName;
                if (GlobalState.CurrentState.TryRename(userName, this.Password)) this.RaiseCompleted();
            }
        }

        public void CancelClicked(object sender, System.EventArgs e)
        {
            // Cancel raises Completed only in change-password mode; in every other mode the click
            // does nothing here.
            if (this.Mode == ItemState.Selected)
            {
                this.RaiseCompleted();
            }
        }

        public void PasswordKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Pressing Enter in the password box runs the same path as the OK button; only
            // PasswordBox is wired to this handler.
            if (e.KeyCode == System.Windows.Forms.Keys.Return) this.OkClicked(this, System.EventArgs.Empty);
        }

        public void PasswordTextChanged(object sender, System.EventArgs e)
        {
            // Any edit to the password box hides an earlier error message.
            this.ErrorLabel.Visible = false;
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Both panels are re-centred on each layout pass, so whichever is visible stays in the
            // middle after a resize.
            ShellUtilities.CenterControl(this.MainPanel);
            ShellUtilities.CenterControl(this.WelcomePanel);
        }

        public void NextClicked(object sender, System.EventArgs e)
        {
            // Leaving the welcome panel goes straight into account creation mode.
            this.WelcomePanel.Visible = false;
            this.MainPanel.Visible = true;
            this.Mode = ItemState.Hidden;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Components != null)
            {
                this.Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and wires the handlers. The Top values set here become the row
        /// offsets recorded by the constructor, so moving a control here shifts the layout of every
        /// mode.
        /// </summary>
        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zalvifen.PasswordUserControl));
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.RememberCheckBox = new System.Windows.Forms.CheckBox();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.AccountLabel = new System.Windows.Forms.Label();
            this.AccountBox = new System.Windows.Forms.TextBox();
            this.RetypeBox = new System.Windows.Forms.TextBox();
            this.RetypeLabel = new System.Windows.Forms.Label();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OldPasswordBox = new System.Windows.Forms.TextBox();
            this.OldLabel = new System.Windows.Forms.Label();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.WelcomePanel = new System.Windows.Forms.Panel();
            this.WelcomeLabel = new System.Windows.Forms.Label();
            this.NextButton = new System.Windows.Forms.Button();
            this.MainPanel.SuspendLayout();
            this.WelcomePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(17, 73);
            this.PasswordLabel.Name = "lblPassword";
            this.PasswordLabel.Size = new System.Drawing.Size(53, 13);
            this.PasswordLabel.TabIndex = 0;
            this.PasswordLabel.Text = "Password";
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(74, 70);
            this.PasswordBox.Name = "txtPass";
            this.PasswordBox.Size = new System.Drawing.Size(299, 20);
            this.PasswordBox.TabIndex = 3;
            this.PasswordBox.UseSystemPasswordChar = true;
            this.PasswordBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PasswordKeyDown);
            this.PasswordBox.TextChanged += new System.EventHandler(this.PasswordTextChanged);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(228, 124);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new System.Drawing.Size(71, 23);
            this.OkButton.TabIndex = 5;
            this.OkButton.Text = "Log on";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkClicked);
            // 
            // RememberCheckBox
            // 
            this.RememberCheckBox.AutoSize = true;
            this.RememberCheckBox.Location = new System.Drawing.Point(73, 124);
            this.RememberCheckBox.Name = "chkSavePassword";
            this.RememberCheckBox.Size = new System.Drawing.Size(141, 17);
            this.RememberCheckBox.TabIndex = 7;
            this.RememberCheckBox.Text = "Remember my password";
            this.RememberCheckBox.UseVisualStyleBackColor = true;
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.AutoSize = true;
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(70, 151);
            this.ErrorLabel.Name = "txtError";
            this.ErrorLabel.Size = new System.Drawing.Size(170, 13);
            this.ErrorLabel.TabIndex = 4;
            this.ErrorLabel.Text = "Invalid password. Please try again.";
            this.ErrorLabel.Visible = false;
            // 
            // AccountLabel
            // 
            this.AccountLabel.AutoSize = true;
            this.AccountLabel.Location = new System.Drawing.Point(17, 19);
            this.AccountLabel.Name = "lblAccount";
            this.AccountLabel.Size = new System.Drawing.Size(35, 13);
            this.AccountLabel.TabIndex = 5;
            this.AccountLabel.Text = "Name";
            // 
            // AccountBox
            // 
            this.AccountBox.Location = new System.Drawing.Point(74, 16);
            this.AccountBox.Name = "txtAccount";
            this.AccountBox.Size = new System.Drawing.Size(299, 20);
            this.AccountBox.TabIndex = 1;
            // 
            // RetypeBox
            // 
            this.RetypeBox.Location = new System.Drawing.Point(74, 97);
            this.RetypeBox.Name = "txtRepass";
            this.RetypeBox.Size = new System.Drawing.Size(299, 20);
            this.RetypeBox.TabIndex = 4;
            this.RetypeBox.UseSystemPasswordChar = true;
            // 
            // RetypeLabel
            // 
            this.RetypeLabel.AutoSize = true;
            this.RetypeLabel.Location = new System.Drawing.Point(17, 100);
            this.RetypeLabel.Name = "lblRetype";
            this.RetypeLabel.Size = new System.Drawing.Size(41, 13);
            this.RetypeLabel.TabIndex = 7;
            this.RetypeLabel.Text = "Retype";
            // 
            // CancelButton
            // 
            this.CancelButton.Location = new System.Drawing.Point(302, 124);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(71, 23);
            this.CancelButton.TabIndex = 8;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelClicked);
            // 
            // OldPasswordBox
            // 
            this.OldPasswordBox.Location = new System.Drawing.Point(74, 43);
            this.OldPasswordBox.Name = "txtOldpass";
            this.OldPasswordBox.Size = new System.Drawing.Size(299, 20);
            this.OldPasswordBox.TabIndex = 2;
            this.OldPasswordBox.UseSystemPasswordChar = true;
            // 
            // OldLabel
            // 
            this.OldLabel.AutoSize = true;
            this.OldLabel.Location = new System.Drawing.Point(18, 46);
            this.OldLabel.Name = "lblOld";
            this.OldLabel.Size = new System.Drawing.Size(23, 13);
            this.OldLabel.TabIndex = 10;
            this.OldLabel.Text = "Old";
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.RetypeBox);
            this.MainPanel.Controls.Add(this.OldPasswordBox);
            this.MainPanel.Controls.Add(this.PasswordLabel);
            this.MainPanel.Controls.Add(this.OldLabel);
            this.MainPanel.Controls.Add(this.PasswordBox);
            this.MainPanel.Controls.Add(this.CancelButton);
            this.MainPanel.Controls.Add(this.OkButton);
            this.MainPanel.Controls.Add(this.RememberCheckBox);
            this.MainPanel.Controls.Add(this.RetypeLabel);
            this.MainPanel.Controls.Add(this.ErrorLabel);
            this.MainPanel.Controls.Add(this.AccountBox);
            this.MainPanel.Controls.Add(this.AccountLabel);
            this.MainPanel.Location = new System.Drawing.Point(3, 3);
            this.MainPanel.Name = "panel";
            this.MainPanel.Size = new System.Drawing.Size(390, 192);
            this.MainPanel.TabIndex = 11;
            // 
            // WelcomePanel
            // 
            this.WelcomePanel.Controls.Add(this.WelcomeLabel);
            this.WelcomePanel.Controls.Add(this.NextButton);
            this.WelcomePanel.Location = new System.Drawing.Point(3, 201);
            this.WelcomePanel.Name = "panelWelcome";
            this.WelcomePanel.Size = new System.Drawing.Size(390, 192);
            this.WelcomePanel.TabIndex = 12;
            this.WelcomePanel.Visible = false;
            // 
            // WelcomeLabel
            // 
            this.WelcomeLabel.Location = new System.Drawing.Point(37, 21);
            this.WelcomeLabel.Name = "labelText";
            this.WelcomeLabel.Size = new System.Drawing.Size(335, 93);
            this.WelcomeLabel.TabIndex = 9;
            this.WelcomeLabel.Text = resources.GetString("labelText.Text");
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(302, 124);
            this.NextButton.Name = "btnNext";
            this.NextButton.Size = new System.Drawing.Size(71, 23);
            this.NextButton.TabIndex = 8;
            this.NextButton.Text = "Next";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextClicked);
            // 
            // PasswordUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.WelcomePanel);
            this.Controls.Add(this.MainPanel);
            this.Name = "PasswordUserControl";
            this.Size = new System.Drawing.Size(402, 404);
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.WelcomePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
