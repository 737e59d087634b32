/*
 * Two WinForms classes are defined here. SelectionBox is a transparent, user-painted control that
 * frames another control with a BorderWidth-pixel border. AttachTo places it in the target's
 * parent, grown by BorderWidth on every side, with the target kept in front. PasswordForm is a
 * small dialog that passes the typed password and the active folder's login name to GlobalState in
 * OkClicked. It reports through PasswordVerified whether that call succeeded before it closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace Zalvifen
{
    public class SelectionBox : UserControl
    {
        /// <summary>
        /// The number of pixels AttachTo adds on each side, and also the number of nested
        /// rectangles that OnPaint draws.
        /// </summary>
        public const int BorderWidth = 2;
        public System.ComponentModel.Container components = null;
        /// <summary>
        /// The control last passed to AttachTo.
        /// </summary>
        public Control targetControl = null;

        public SelectionBox()
        {
            InitializeComponent();

            // SupportsTransparentBackColor must be enabled before BackColor is set to Transparent,
            // because WinForms throws ArgumentException otherwise. This assignment replaces the
            // colour set in InitializeComponent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);

            BackColor = Color.Transparent;
            UpdateStyles();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Move the SelectionBox control to the position and size of the specified control.
        /// </summary>
        public void AttachTo(Control control)
        {
            Form form = this.FindForm();
            Point point = new Point(0, 0);
            point = control.PointToScreen(point);
            if (form != null)
                point = form.PointToClient(point);

            // Remembered as the current target before the box is moved.
            targetControl = control;

            // Bounds are in the parent's coordinates, so the box is given the same parent below.
            // For example, a control at (10,20) sized 100x30 gives a box at (8,18) sized 104x34.
            Rectangle rect = control.Bounds;
            point = new Point(rect.X - BorderWidth, rect.Y - BorderWidth);
            rect.Inflate(BorderWidth, BorderWidth);
            rect.Location = point;
            this.Bounds = rect;

            Parent = control.Parent;
            if (!Visible)
                Visible = true;
            // The box is brought to the front first and the target after it, so the target ends up
            // on top and only the ring of the box around it shows.
            BringToFront();
            Invalidate();
            control.BringToFront();
        }

        /// <summary>
        /// Draws BorderWidth rectangles, each one pixel further in than the last. For a 104x34 box
        /// the first is at (1,1) sized 102x32 and the second at (2,2) sized 100x30.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rectangle = this.ClientRectangle;
            for (int i = 0; i < BorderWidth; i++)
            {
                rectangle.Inflate(-1, -1);
                e.Graphics.DrawRectangle(SystemPens.ButtonShadow, rectangle);
            }
        }

        public void InitializeComponent()
        {
            this.BackColor = SystemColors.ActiveCaption;
            this.Name = "SelectionBox";
        }
    }
}

// ------------------------------------------------------------------ //
// password form...
// ------------------------------------------------------------------ //

namespace Zalvifen
{
    /// <summary>
    /// Summary description for PasswordForm.
    /// </summary>
    public class PasswordForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only when OkClicked succeeds, and read through PasswordVerified after the form has
        /// closed.
        /// </summary>
        public bool passwordVerified = false;
        public System.ComponentModel.IContainer components = null;

        public PasswordForm()
        {
            InitializeComponent();
        }

        public bool PasswordVerified
        {
            get { return passwordVerified; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        /// <summary>
        /// On success the flag is set and the form closes. On failure the error label is shown and
        /// the text is selected, so the next keystroke replaces it.
        /// </summary>
        public void OkClicked(object sender, EventArgs e)
        {
            // The entered text is checked against the password of the user logged on.
            if (GlobalState.CurrentState.TryRename(GlobalState.CurrentState.ActiveFolder.LoginName, PasswordBox.Text))
            {
                passwordVerified = true;
                this.Close();
            }
            else
            {
                ErrorLabel.Visible = true;
                PasswordBox.Focus();
                PasswordBox.SelectAll();
            }
        }

        public void CancelClicked(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Any edit hides the error left over from a failed attempt.
        /// </summary>
        public void PasswordTextChanged(object sender, System.EventArgs e)
        {
            ErrorLabel.Visible = false;
        }

        /// <summary>
        /// Return and Escape are caught on the password box's PreviewKeyDown and run the same
        /// handlers as the OK and Cancel buttons.
        /// </summary>
        public void PasswordKeyDown(object sender,
            System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return) OkClicked(this, EventArgs.Empty);
            else if (e.KeyCode == Keys.Escape) CancelClicked(this, EventArgs.Empty);
        }

        public System.Windows.Forms.Label PromptLabel;
        public System.Windows.Forms.TextBox PasswordBox;
        public System.Windows.Forms.Button OkButton;
        /// <summary>
        /// The new modifier hides Form.CancelButton, so this button is not registered as the form's
        /// cancel button; Escape is handled in PasswordKeyDown instead.
        /// </summary>
        public new System.Windows.Forms.Button CancelButton;
        public System.Windows.Forms.Label ErrorLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed tool window of 292 by 108. The password box masks input with '*', and the
        /// error label starts out hidden.
        /// </summary>
        public void InitializeComponent()
        { 
            this.PromptLabel = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPwd
            // 
            this.PromptLabel.AutoSize = true;
            this.PromptLabel.Location = new System.Drawing.Point(20, 18);
            this.PromptLabel.Name = "lblPwd";
            this.PromptLabel.Size = new System.Drawing.Size(82, 13);
            this.PromptLabel.TabIndex = 0;
            this.PromptLabel.Text = "Verify Password";
            // 
            // tbxPwd
            // 
            this.PasswordBox.Location = new System.Drawing.Point(108, 15);
            this.PasswordBox.Name = "tbxPwd";
            this.PasswordBox.PasswordChar = '*';
            this.PasswordBox.Size = new System.Drawing.Size(165, 20);
            this.PasswordBox.TabIndex = 1;
            this.PasswordBox.PreviewKeyDown += new PreviewKeyDownEventHandler(this.PasswordKeyDown);
            this.PasswordBox.TextChanged += new System.EventHandler(this.PasswordTextChanged);
            // 
            // btnOK
            // 
            this.OkButton.Location = new System.Drawing.Point(56, 73);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkClicked);
            // 
            // btnCancel
            // 
            this.CancelButton.Location = new System.Drawing.Point(162, 73);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 3;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelClicked);
            // 
            // lblError
            // 
            this.ErrorLabel.AutoSize = true;
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(101, 46);
            this.ErrorLabel.Name = "lblError";
            this.ErrorLabel.Size = new System.Drawing.Size(90, 13);
            this.ErrorLabel.TabIndex = 4;
            this.ErrorLabel.Text = "Invalid Password!";
            this.ErrorLabel.Visible = false;
            // 
            // PasswordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(292, 108);
            this.Controls.Add(this.ErrorLabel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.PromptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PasswordForm";
            this.Text = "Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
