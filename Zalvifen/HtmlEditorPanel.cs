/*
 * Hosts a multiline ContextMenuTextBox that fills the control and exposes it through IPanelHost.
 * Text reads and writes the editor, while Content is a separate stored string; ContentSnapshot
 * pairs the two, and the panel item is that snapshot.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
    public class HtmlEditorPanel : UserControl, IPanelHost
    {
        public string BodyText;
        public ContextMenuTextBox Editor;
        /// <summary>
        /// Starts true, so a new panel reports dirty until a caller clears it.
        /// </summary>
        public bool DirtyFlag = true;
        public System.ComponentModel.IContainer Components = null;

        public HtmlEditorPanel()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get { return Editor.Text; }
            set { Editor.Text = value; }
        }

        public virtual string Content
        {
            get { return BodyText; }
            set { BodyText = value; }
        }

        public TypedTextValue ContentSnapshot
        {
            get
            {
                // A new value object is built on every read.
                return new TypedTextValue(Content, Editor.Text);
            }
            // Setting a snapshot writes only its string form into the editor; Content keeps its
            // value.
            set
            {
                Editor.Text = value.ToString();
            }
        }

        IDataHolder IPanelHost.PanelItem
        {
            get
            {
                return ContentSnapshot;
            }
        }

        UserControl IPanelHost.HostControl
        {
            get
            {
                return this;
            }
        }

        public bool IsDirty
        {
            get { return DirtyFlag; }
            set { DirtyFlag = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }

            base.Dispose(disposing);
        }

        public void InitializeComponent()
        {
            Editor = new ContextMenuTextBox();

            SuspendLayout();
            Editor.Cursor = Cursors.Default;
            Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            Editor.Location = new System.Drawing.Point(0, 0);
            Editor.MinimumSize = new System.Drawing.Size(20, 20);
            Editor.Multiline = true;
            Editor.Name = "htmlEditor1";
            Editor.Size = new System.Drawing.Size(150, 150);
            Editor.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(Editor);
            Name = "HtmlDesignControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
