namespace Zalvifen
{
    using System.Text;
    using System.Data;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Xml.Serialization;
	using System.ComponentModel;

    /// <summary>
    /// User control that hosts an HtmlEditor inside a bordered panel for a panel host, exposing the
    /// editor's HTML as Text and, together with a separately stored Content string, as a
    /// TypedTextValue.
    /// </summary>
    public class HtmlControl : System.Windows.Forms.UserControl, IPanelHost
    {
        public string           contentText;
        public  bool isModified;
        public HtmlEditor editor;
        public VisualStylePanel borderPanel;

		public  bool isEnabled=true;

		public  System.ComponentModel.IContainer components = null;
		public HtmlControl()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

        #region Essential Methods
        /// <summary>
        /// Reads and writes the editor directly; the control keeps no copy.
        /// </summary>
        public override string Text
        {
            get { return editor.HtmlText; }
            set { editor.HtmlText = value; }
        }
        public virtual string Content
        {
            // Content is only stored here; setting it does not change the editor.
            get { return contentText; }
            set { contentText = value; }
        }
        public TypedTextValue   Value {
            // Each read builds a fresh value from Content and the current editor HTML.
            get { return new TypedTextValue(this.Content, editor.HtmlText); }
            // Only the editor receives the value's text; Content is left unchanged, and a null
            // value throws.
            set { editor.HtmlText = value.ToString(); }
        }
        IDataHolder  IPanelHost.PanelItem { 
            get { return Value; } 
        }
        System.Windows.Forms.UserControl IPanelHost.HostControl {
            get { return this; }
        }
        #endregion
        #region Property Methods
        public bool BrowserDropAllowed{
            get {
                return editor.CanUndo;
            }
            set {
                isEnabled = value;
            }
        }
        #endregion
        #region Cleanup
		protected override void Dispose( bool disposing ) {
			// Designer components are released only on explicit disposal, not on the finalizer
			// path.
			if( disposing ){
				if (components != null) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlControl));
            this.borderPanel = new VisualStylePanel();
            this.editor = new HtmlEditor();
            this.borderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BorderPanel
            // 
            this.borderPanel.Controls.Add(this.editor);
            this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel.Location = new System.Drawing.Point(0, 0);
            this.borderPanel.Margin = new System.Windows.Forms.Padding(5);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Padding = new System.Windows.Forms.Padding(2);
            this.borderPanel.Size = new System.Drawing.Size(150, 150);
            this.borderPanel.TabIndex = 0;
            // 
            // htmlEditor1
            // 
            this.editor.AllowWebBrowserDrop = false;
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editor.HtmlText = resources.GetString("htmlEditor1.HtmlContent");
            this.editor.IsWebBrowserContextMenuEnabled = false;
            this.editor.Location = new System.Drawing.Point(2, 2);
            this.editor.MinimumSize = new System.Drawing.Size(20, 20);
            this.editor.Name = "htmlEditor1";
            this.editor.Size = new System.Drawing.Size(146, 146);
            this.editor.TabIndex = 0;
            // 
            // HtmlControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.borderPanel);
            this.Name = "HtmlControl";
            this.borderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
        #endregion
    }
}
