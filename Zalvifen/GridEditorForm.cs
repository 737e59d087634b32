/*
 * Dialog that shows a grid designer for the wrapped view's main grid inside a captioned panel,
 * with OK and Cancel buttons. InitializeComponent must run first in the constructor, because it
 * creates the panel that the designer is added to. The view wrapper's Tooltip text is also parsed
 * as XML into a view definition.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Zalvifen.Pim;

namespace Zalvifen
{
    public class GridEditorForm : System.Windows.Forms.Form
    {
        public ViewWrapper DataView;

        public GridDesigner GridView;
        public System.Windows.Forms.Button OkButton;
        public new System.Windows.Forms.Button CancelButton;
        public CaptionedPanel GridPanel;
        public System.ComponentModel.IContainer Components = null;

        public GridEditorForm(ViewWrapper oDataView)
        {
            this.InitializeComponent();
            this.DataView = oDataView;
            this.GridPanel.Text = "Grid";
            this.GridView = new GridDesigner(oDataView.MainGrid);
            this.GridView.Dock = DockStyle.Fill;
            // The designer goes into the panel's content area, which fills the panel, rather than
            // onto the form itself.
            this.GridPanel.Content.Controls.Add(this.GridView);

            MetadataStore store = new CacheClone();
            ViewDefinition view = store.ReadDataView(XmlStringReader.ToXmlReader(new XmlStringReader(oDataView.Tooltip)));

            this.BackColor = PimSettingsStore.DefaultBackColor;
            this.Font = PimSettingsStore.PimFont;
        }

        public void OnOkClick(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
                Components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        public void InitializeComponent()
        {
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.GridPanel = new CaptionedPanel();
            this.GridPanel.SuspendLayout();
            this.SuspendLayout();

            this.OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(502, 267);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new EventHandler(this.OnOkClick);

            this.CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(583, 267);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 1;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;

            this.GridPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GridPanel.Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridPanel.Content.Location = new System.Drawing.Point(1, 26);
            this.GridPanel.Content.Name = "ContentPanel";
            this.GridPanel.Content.Size = new System.Drawing.Size(643, 222);
            this.GridPanel.Content.TabIndex = 1;
            this.GridPanel.Location = new System.Drawing.Point(12, 12);
            this.GridPanel.Name = "gridPanel";
            this.GridPanel.Padding = new System.Windows.Forms.Padding(1);
            this.GridPanel.IsCaptionVisible = true;
            this.GridPanel.IsHighlighted = false;
            this.GridPanel.Size = new System.Drawing.Size(645, 249);
            this.GridPanel.TabIndex = 6;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 302);
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Name = "GridEditor";
            this.Text = "Grid Editor";
            this.GridPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
