/*
 * A user control around one docked TextBox that exposes its text, layout flags and a typed value
 * to a panel host. Content pairs the separate Value string with the box's current text and
 * converts line breaks for multiline boxes. Modified is set by any text change and stays set until
 * a caller clears it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zalvifen
{
	public class TextControl : UserControl, IPanelHost
	{
		public TextBox ValueTextBox;

		/// <summary>
		/// Backs Value only; it is never copied to or from the text box.
		/// </summary>
		public string ValueText;

		public System.ComponentModel.Container Components = null;

		public bool IsModified = false;

		public TextControl()
		{
			InitializeControls();
		}

        /// <summary>
        /// Reads and writes the inner box's text, not the control's own Text.
        /// </summary>
        public override string Text
        {
            get
            {
                return ValueTextBox.Text;
            }
            set
            {
                ValueTextBox.Text = value;
            }
        }

        public virtual string Value
        {
            get
            {
                return ValueText;
            }
            set
            {
                ValueText = value;
            }
        }

        public TypedTextValue Content
        {
            get
            {
                // For a multiline box the lines are rejoined with CRLF, so the lines a and b give
                // a, CRLF, b.
                if (Multiline)
                {
                    string text = string.Join("\r\n", ValueTextBox.Lines);
                    return new TypedTextValue(Value, text);
                }
                return new TypedTextValue(Value, ValueTextBox.Text);
            }
            set
            {
                // Only the string form of value is used, so value must be non-null. Carriage
                // returns are dropped and the text is split on LF, so a, CRLF, b fills two lines,
                // a and b.
                if (Multiline)
                {
                    string text = value.ToString();
                    ValueTextBox.Lines = text.Replace("\r", string.Empty).Split('\n');
                }
                else
                {
                    ValueTextBox.Text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Each read builds a fresh snapshot from Content instead of returning a stored object.
        /// </summary>
        IDataHolder IPanelHost.PanelItem => Content;

        UserControl IPanelHost.HostControl => this;

        public bool Modified
        {
            get
            {
                return IsModified;
            }
            set
            {
                IsModified = value;
            }
        }

        public bool Multiline
        {
            get
            {
                return ValueTextBox.Multiline;
            }
            set
            {
                ValueTextBox.Multiline = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return ValueTextBox.ReadOnly;
            }
            set
            {
                ValueTextBox.ReadOnly = value;
            }
        }

        public bool IsPassword
        {
            get
            {
                // The getter checks only the mask character, so making the box read-only through
                // IsReadOnly does not make this true.
                return ValueTextBox.PasswordChar != '\0';
            }
            set
            {
                // Turning masking on also makes the box read-only, and turning it off makes the
                // box editable again, whatever IsReadOnly held before.
                if (value)
                {
                    ValueTextBox.PasswordChar = '*';
                    ValueTextBox.ReadOnly = true;
                }
                else
                {
                    ValueTextBox.PasswordChar = '\0';
                    ValueTextBox.ReadOnly = false;
                }
            }
        }

        public BorderStyle Border
        {
            get
            {
                return ValueTextBox.BorderStyle;
            }
            set
            {
                ValueTextBox.BorderStyle = value;
            }
        }

        public HorizontalAlignment Alignment
        {
            get
            {
                return ValueTextBox.TextAlign;
            }
            set
            {
                ValueTextBox.TextAlign = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeControls()
        {
            ValueTextBox = new TextBox();
            SuspendLayout();
            ValueTextBox.Dock = DockStyle.Fill;
            ValueTextBox.Location = new Point(0, 0);
            ValueTextBox.Margin = new System.Windows.Forms.Padding(0);
            ValueTextBox.Name = "txtValue";
            ValueTextBox.Size = new Size(176, 20);
            ValueTextBox.TabIndex = 0;
            ValueTextBox.Validated += HandleValidated;
            // Wired here so Modified turns true on every change, including programmatic changes
            // made through Text or Content.
            ValueTextBox.TextChanged += HandleTextChanged;
            Controls.Add(ValueTextBox);
            base.Name = "TextControl";
            base.Size = new Size(176, 20);
            ResumeLayout(false);
            PerformLayout();
        }

        public void HandleValidated(object sender, EventArgs e)
        {
            // Re-raises the inner box's Validated as this control's own Validated event.
            OnValidated(e);
        }

        public void HandleTextChanged(object sender, EventArgs e)
        {
            // Only an outside assignment to Modified clears the flag.
            Modified = true;
        }
    }
}
