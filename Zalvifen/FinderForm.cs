/*
 * Modal picker that shows a lookup grid for an entity and reports the chosen record through
 * ClosingArgs. ShowFor picks the entity from the attribute. RunFinder builds the grid, shows the
 * dialog and copies the selection into the args. OK, Cancel or a double click on the grid closes
 * the dialog by setting DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
    public class FinderForm : System.Windows.Forms.Form
    {
        public ToolStrip MainToolStrip;
        public ToolStripButton OkButton;
        public new ToolStripButton CancelButton;
        public Panel WorkPanel;
        public ToolStripButton NewButton;
        public GridBaseControl2 Grid = null;
        public IContainer Components = null;

        public FinderForm()
        {
            InitializeComponent();
            this.BackColor = PimSettingsStore.DefaultBackColor;
            this.Font = PimSettingsStore.PimFont;
        }

        public void ShowFor(AttributeDef attribute, ClosingArgs args, params IFolderController[] controllers)
        {
            // Only these two attribute kinds open the finder; for any other nothing is shown and
            // the args are left unchanged.
            if (attribute is BranchSelector)
            {
                BranchSelector c = (BranchSelector)attribute;
                this.RunFinder(c.ActiveKey, args, controllers);
            }
            else if (attribute is RowSelector)
            {
                RowSelector d = attribute as RowSelector;
                this.RunFinder(d.Entity3, args, controllers);
            }
        }

        public void RunFinder(Entity entity, ClosingArgs args, params IFolderController[] controllers)
        {
            ModelView c = MetadataStore.ModelViewIndex[entity.Model];
            Grid d = c.DataViews[entity].LookupGrid;
            // The New button is hidden unless the entity's model equals AppConstants.ActiveEntity.
            if (EntityModel.IsNotEqualTo(entity.Model, AppConstants.ActiveEntity))
                this.NewButton.Visible = false;

            Grid = new ConstrainedGridView(d);
            this.Grid.DoubleClick += this.AcceptOnDoubleClick;
            ((ConstrainedGridView)Grid).AttachTo(this.WorkPanel, "findGrid", 1);
            ((ConstrainedGridView)Grid).Reload();
            // ShowDialog blocks until a button or a double click sets DialogResult. The selection
            // is read afterwards, while DialogResult is still OK.
            if (this.ShowDialog() == DialogResult.OK)
            {
                args.Cancel = false;
                args.Result = this.SelectedResult;
            }

            // The grid is disposed whether or not a record was chosen, so each call builds a new
            // one.
            this.Grid.Dispose();
        }

        public RecordReference SelectedResult
        {
            get
            {
                // Null unless the dialog was accepted. With OK but no selected row, a reference
                // wrapping null is returned instead of null itself.
                if (this.DialogResult != DialogResult.OK) return null;
                if (((ConstrainedGridView)Grid).SelectedItems.Count == 0) return new RecordReference((DomainObject)null);
                GridCell c = ((ConstrainedGridView)Grid).SelectedItems[0] as GridCell;
                return c.Handler;
            }
        }

        public void AcceptOnDoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        public void OkClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        public void NewClicked(object sender, EventArgs e)
        {
            // Opens an object form for the grid's entity without waiting for it to close.
            PimObjectForm c = new PimObjectForm(((ConstrainedGridView)Grid).DataModel.GridEntity);
            c.Show();
        }

        public void CancelClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing == true && this.Components != null)
            {
                this.Components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinderForm));
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.NewButton = new System.Windows.Forms.ToolStripButton();
            this.OkButton = new System.Windows.Forms.ToolStripButton();
            this.CancelButton = new System.Windows.Forms.ToolStripButton();
            this.WorkPanel = new System.Windows.Forms.Panel();
            this.MainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewButton,
            this.OkButton,
            this.CancelButton});
            this.MainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.MainToolStrip.Name = "toolStrip";
            this.MainToolStrip.Size = new System.Drawing.Size(559, 25);
            this.MainToolStrip.TabIndex = 1;
            this.MainToolStrip.Text = "toolStrip1";
            // 
            // tbtnNew
            // 
            this.NewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewButton.Image = global::Zalvifen.Pim.Properties.Resources.new16;
            this.NewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewButton.Name = "tbtnNew";
            this.NewButton.Size = new System.Drawing.Size(23, 22);
            this.NewButton.Text = "New";
            this.NewButton.Click += new System.EventHandler(this.NewClicked);
            // 
            // tbtnOK
            // 
            this.OkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OkButton.Image = ((System.Drawing.Image)(resources.GetObject("tbtnOK.Image")));
            this.OkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OkButton.Name = "tbtnOK";
            this.OkButton.Size = new System.Drawing.Size(23, 22);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkClicked);
            // 
            // tbtnCancel
            // 
            this.CancelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CancelButton.Image = ((System.Drawing.Image)(resources.GetObject("tbtnCancel.Image")));
            this.CancelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CancelButton.Name = "tbtnCancel";
            this.CancelButton.Size = new System.Drawing.Size(23, 22);
            this.CancelButton.Text = "Cancel";
            this.CancelButton.Click += new System.EventHandler(this.CancelClicked);
            // 
            // workPanel
            // 
            this.WorkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WorkPanel.Location = new System.Drawing.Point(0, 25);
            this.WorkPanel.Margin = new System.Windows.Forms.Padding(4);
            this.WorkPanel.Name = "workPanel";
            this.WorkPanel.Padding = new System.Windows.Forms.Padding(1);
            this.WorkPanel.Size = new System.Drawing.Size(559, 375);
            this.WorkPanel.TabIndex = 2;
            // 
            // PimFinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 400);
            this.Controls.Add(this.WorkPanel);
            this.Controls.Add(this.MainToolStrip);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PimFinder";
            this.Text = "Finder";
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
