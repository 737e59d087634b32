/*
 * Settings dialog that copies PimSettings.Default values into the designer's controls when it
 * loads, and writes them back and saves when OK is clicked; Cancel just closes. Turning off idle
 * lock or password verification requires the password once per dialog, tracked in
 * PasswordPrompted. A font picked from the list becomes the application font, and a refresh notice
 * follows the save. OnChangePasswordClick expects Tag to hold the MainForm.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zalvifen.Pim;

namespace Zalvifen
{
    public partial class SettingsForm : Form
    {
        public bool DirtyFlag = false;
        /// <summary>
        /// Set once the password has been verified, so later unchecks of either protected box in
        /// this dialog skip the prompt.
        /// </summary>
        public bool PasswordPrompted = false;

        public SettingsForm()
        {
            InitializeComponent();

            BackColor = this.BackColor = PimSettingsStore.DefaultBackColor;
            this.Font = PimSettingsStore.PimFont;

            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            // Wired here rather than in the designer: OK saves and closes, Cancel closes without
            // saving.
            this.CancelButton.Click += new EventHandler(OnCancelClick);
            this.OkButton.Click += new EventHandler(OnSaveClick);
        }

        public bool IsDirty { get { return DirtyFlag; } set { DirtyFlag = value; } }

        /// <summary>
        /// Shows a basic-palette colour dialog starting at color; only OK writes the choice back
        /// into color and returns true, while any other result leaves it unchanged and returns
        /// false.
        /// </summary>
        public bool ChooseColor(ref System.Drawing.Color color)
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.SolidColorOnly = true;
                dialog.AllowFullOpen = false;
                dialog.AnyColor = false;
                dialog.FullOpen = false;
                dialog.CustomColors = null;
                dialog.Color = color;
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    color = dialog.Color;
                    return true;
                }
                return false;
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            System.Windows.Forms.AutoCompleteStringCollection fontNames =
                new System.Windows.Forms.AutoCompleteStringCollection();
            // Lists only families that offer both Regular and Bold styles, skipping a family that
            // lacks either; the same names feed the suggest-as-you-type source.
            foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
            {
                if (!family.IsStyleAvailable(System.Drawing.FontStyle.
                    Regular) ||
                        !family.IsStyleAvailable(System.Drawing.
                        FontStyle.Bold))
                {
                    continue;
                }
                this.FontComboBox.Items.Add(family.Name);
                fontNames.Add(family.Name);
            }
            this.FontComboBox.SelectedIndexChanged +=
                new EventHandler(this.OnFontSelectionChanged);
            this.FontComboBox.SelectedText = PimSettingsStore.PimFont.Name;
            this.FontComboBox.AutoCompleteMode =
                System.Windows.Forms.AutoCompleteMode.Suggest;
            this.FontComboBox.AutoCompleteSource =
                System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.FontComboBox.AutoCompleteCustomSource = fontNames;

            this.ByDateRadioButton.Checked = Zalvifen.Pim.PimSettings.Default.listLVViewbydate;
            this.ByNumberRadioButton.Checked = Zalvifen.Pim.PimSettings.Default.listLVViewbynumber;
            this.LockIntervalUpDown.Value = Zalvifen.Pim.PimSettings.Default.idlelockinterval;

            this.MaxItemsUpDown.Value = Zalvifen.Pim.PimSettings.Default.maxmrmitems;
            this.DaysUpDown.Value = Zalvifen.Pim.PimSettings.Default.numDaysForLVView;
            this.VerifyPasswordCheckBox.Checked =
                Zalvifen.Pim.PimSettings.Default.verifyPwdForEncrypted;
            this.ConfirmDeleteCheckBox.Checked =
                Zalvifen.Pim.PimSettings.Default.confirmBeforeDelete;
            this.SyncFirefoxCheckBox.Checked =
                Zalvifen.Pim.PimSettings.Default.autoSyncFFBookmarks;
            this.SyncIeCheckBox.Checked =
                Zalvifen.Pim.PimSettings.Default.autoSyncIEBookmarks;


            this.IdleLockCheckBox.Checked =
                Zalvifen.Pim.PimSettings.Default.idlelock;
            // Hooked only after the saved values are loaded above, so setting Checked during load
            // does not open the password prompt.
            this.IdleLockCheckBox.CheckedChanged += new EventHandler(OnIdleLockCheckedChanged);
            this.VerifyPasswordCheckBox.CheckedChanged += new EventHandler(OnVerifyPasswordCheckedChanged);

            // Enabled only when a Firefox profile is found; its saved value is still loaded and
            // written back either way.
            SyncFirefoxCheckBox.Enabled = ShellUtilities.HasFirefoxProfile();
        }

        public void OnVerifyPasswordCheckedChanged(object sender, EventArgs e)
        {
            HandlePasswordToggle(this.VerifyPasswordCheckBox);
        }

        /// <summary>
        /// Acts only when the box has just been unchecked and the password was not yet verified. On
        /// success the box stays off; on failure it is re-checked, which fires CheckedChanged again
        /// but passes the guard because Checked is then true.
        /// </summary>
        public void HandlePasswordToggle(CheckBox checkBox)
        {
            if (!checkBox.Checked && !this.PasswordPrompted)
            {
                PasswordForm passwordForm = new PasswordForm();
                passwordForm.ShowDialog();
                if (passwordForm.PasswordVerified)
                {
                    checkBox.Checked = false;
                    this.PasswordPrompted = true;
                }
                else
                {
                    //turn it back on
                    checkBox.Checked = true;
                }
            }
        }

        public void OnIdleLockCheckedChanged(object sender, EventArgs e)
        {
            HandlePasswordToggle(this.IdleLockCheckBox);
        }

        public void OnFontSelectionChanged(object sender, EventArgs e)
        {
        }

        public void OnChangePasswordClick(object sender, EventArgs e)
        {
            // Tag must hold the MainForm; otherwise the as-cast yields null and the next call
            // throws.
            MainForm mainForm = this.Tag as MainForm;
            mainForm.BringToFront();
            mainForm.LockApplication();
        }

        /// <summary>
        /// Copies every control back into PimSettings.Default before Save, so nothing is written
        /// until OK is clicked.
        /// </summary>
        public void OnSaveClick(object sender, EventArgs e)
        {
            Zalvifen.Pim.PimSettings.Default.listLVViewbynumber =
                this.ByNumberRadioButton.Checked;
            Zalvifen.Pim.PimSettings.Default.listLVViewbydate =
                this.ByDateRadioButton.Checked;
            Zalvifen.Pim.PimSettings.Default.idlelock = this.IdleLockCheckBox.Checked;
            Zalvifen.Pim.PimSettings.Default.idlelockinterval =
                (uint)this.LockIntervalUpDown.Value;
            Zalvifen.Pim.PimSettings.Default.maxmrmitems =
                (int)this.MaxItemsUpDown.Value;
            Zalvifen.Pim.PimSettings.Default.numDaysForLVView =
                (uint)this.DaysUpDown.Value;
            Zalvifen.Pim.PimSettings.Default.verifyPwdForEncrypted =
                this.VerifyPasswordCheckBox.Checked;
            Zalvifen.Pim.PimSettings.Default.confirmBeforeDelete =
                this.ConfirmDeleteCheckBox.Checked;
            Zalvifen.Pim.PimSettings.Default.autoSyncIEBookmarks =
                this.SyncIeCheckBox.Checked;
            Zalvifen.Pim.PimSettings.Default.autoSyncFFBookmarks =
                this.SyncFirefoxCheckBox.Checked;

            bool fontChanged = false;
            // A new font is made only when a list item is selected and the text differs from the
            // current font name; it is created at size 11 in World units.
            if (this.FontComboBox.SelectedItem != null &&
                this.FontComboBox.SelectedText != PimSettingsStore.PimFont.Name)
            {
                Font font = new System.Drawing.Font(
                                    this.FontComboBox.SelectedItem.ToString()
                                 , 11f,
                    System.Drawing.GraphicsUnit.World);

                PimSettingsStore.PimFont = font;
                fontChanged = true;
            }


            // Saved before NotifyRefresh, so the stored settings already hold the new values when
            // the refresh notice goes out.
            Zalvifen.Pim.PimSettings.Default.Save();
            if (fontChanged)
                TraceHub.NotifyRefresh(null, null);


            Close();
        }

        public void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
