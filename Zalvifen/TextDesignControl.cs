/*
 * Presents a single text box as a user control that reports its text, paired with a caption, as a
 * TypedTextValue through IPanelHost. Most properties forward to the inner box; its TextChanged
 * sets IsModified and its Validated is raised again as this control's own Validated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	public class TextDesignControl : System.Windows.Forms.UserControl, IPanelHost
	{
		/// <summary>
		/// Inner box that holds all text and receives Text, Multiline, ReadOnly, BorderStyle and
		/// TextAlign.
		/// </summary>
		public ContextMenuTextBox valueTextBox;
	    /// <summary>
	    /// Paired with the text in every TypedTextValue that Value builds.
	    /// </summary>
	    public string caption;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		public System.ComponentModel.Container components = null;
		/// <summary>
		/// Set true on any text change and never reset here; clearing it is up to callers.
		/// </summary>
		public bool modified = false;

		public TextDesignControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent()
		{
            this.valueTextBox = new Zalvifen.ContextMenuTextBox();
            this.SuspendLayout();
            // 
            // txtValue
            // 
            this.valueTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.valueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.valueTextBox.Location = new System.Drawing.Point(0, 0);
            this.valueTextBox.Name = "txtValue";
            this.valueTextBox.Size = new System.Drawing.Size(176, 20);
            this.valueTextBox.TabIndex = 0;
            this.valueTextBox.Validated += new System.EventHandler(this.HandleValidated);
            this.valueTextBox.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // TextDesignControl
            // 
            this.Controls.Add(this.valueTextBox);
            this.Name = "TextDesignControl";
            this.Size = new System.Drawing.Size(176, 23);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        #region Properties

		public override String Text
		{
			get
			{
                return valueTextBox.Text;
			}
			set
			{
				valueTextBox.Text = value;
			}
		}

        public virtual string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				caption = value;
			}
        }

        public TypedTextValue Value
		{
            // Note: when the control is in "multiline" mode, Environment.NewLine won't be preserved; it will be replaced by \r\n always.
			get
			{
				if(Multiline)
				{
					// Example: a box with lines "a" and "b" returns "a\r\nb".
					string text = string.Join("\r\n", valueTextBox.Lines);
					return new TypedTextValue(Caption, text);
				}
				else
				{
					return new TypedTextValue(Caption, valueTextBox.Text);
                }
			}

			set
			{
				if(Multiline)
				{
					string text = value.ToString();
                    // Carriage returns are dropped before splitting on \n, so "a\r\nb" becomes two
                    // lines and a lone \r just disappears.
                    valueTextBox.Lines = text.Replace("\r", String.Empty).Split
                        (new char[]{'\n'});
				}
				else
				{
					valueTextBox.Text = value.ToString();
				}
			}
        }

        IDataHolder IPanelHost.PanelItem
        {
            get
            {
                // A new TypedTextValue is built on each read, so it reflects the current text.
                return Value;
            }
        }

        UserControl IPanelHost.HostControl
        {
            get
            {
                return this;
            }
        }

        public bool IsModified
        {
            get
            {
                return modified;
            }

            set
            {
                modified = value;
            }
        }

        /// <summary>
        /// Gets/sets the multiline text area option
        /// </summary>
        public bool Multiline
        {
            get
            {
                return valueTextBox.Multiline;
            }
            set
            {
                valueTextBox.Multiline = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return valueTextBox.ReadOnly;
            }
            set
            {
                valueTextBox.ReadOnly = value;
            }
        }

        public BorderStyle BorderStyle
        {
            get
            {
                return valueTextBox.BorderStyle;
            }
            set
            {
                valueTextBox.BorderStyle = value;
            }
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return valueTextBox.TextAlign;
            }
            set
            {
                valueTextBox.TextAlign = value;
            }
        }
        #endregion

        #region Private Methods
        public void HandleValidated(object sender, EventArgs e)
        {
            // For returning the event with right source object
            base.OnValidated(e);
        }

        public void HandleTextChanged(object sender, EventArgs e)
        {
            // TextChanged also fires when the Text or Value setters change the text, so filling
            // the control from code marks it modified too.
            IsModified = true;
        }
        #endregion
    }
}
