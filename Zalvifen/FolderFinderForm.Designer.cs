using System;
using System.Windows.Forms;

namespace Zalvifen
{
    partial class FolderFinderForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        public System.ComponentModel.IContainer Components = null;
        
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderFinderForm));
            this.MainToolStrip = new System.Windows.Forms.ToolStrip ();
            this.NewButton = new System.Windows.Forms.ToolStripButton();
            this.OkButton = new System.Windows.Forms.ToolStripButton();
            this.CancelButton = new System.Windows.Forms.ToolStripButton();
            this.WorkPanel = new System.Windows.Forms.Panel ();
			this.MainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainToolStrip
            // 
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewButton,
            this.OkButton,
            this.CancelButton});
            this.MainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.MainToolStrip.Name = "toolStrip";
            this.MainToolStrip.Size = new System.Drawing.Size(409, 25);
            this.MainToolStrip.TabIndex = 1;
            this.MainToolStrip.Text = "toolStrip1";
            // 
            // NewButton
            // 
            this.NewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewButton.Image = global::Zalvifen.Pim.Properties.Resources.new16;
            this.NewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewButton.Name = "tbtnNew";
            this.NewButton.Size = new System.Drawing.Size(23, 22);
            this.NewButton.Text = "New";
            this.NewButton.Click += new System.EventHandler(this.OnNewClick);
            // 
            // OkButton
            // 
            this.OkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OkButton.Image = ((System.Drawing.Image)(resources.GetObject("tbtnOK.Image")));
            this.OkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OkButton.Name = "tbtnOK";
            this.OkButton.Size = new System.Drawing.Size(23, 22);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OnOkClick);
            // 
            // CancelButton
            // 
            this.CancelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CancelButton.Image = ((System.Drawing.Image)(resources.GetObject("tbtnCancel.Image")));
            this.CancelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CancelButton.Name = "tbtnCancel";
            this.CancelButton.Size = new System.Drawing.Size(23, 22);
            this.CancelButton.Text = "Cancel";
            this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // WorkPanel
            // 
            this.WorkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WorkPanel.Location = new System.Drawing.Point(0, 25);
            this.WorkPanel.Margin = new System.Windows.Forms.Padding(4);
            this.WorkPanel.Name = "workPanel";
            this.WorkPanel.Padding = new System.Windows.Forms.Padding(1);
            this.WorkPanel.Size = new System.Drawing.Size(409, 375);
            this.WorkPanel.TabIndex = 2;
            // 
            // FolderFinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 400);
            this.Controls.Add(this.WorkPanel);
            this.Controls.Add(this.MainToolStrip);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FolderFinder";
            this.Text = "Finder";
			this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public ToolStrip MainToolStrip;
        public ToolStripButton OkButton;
        public new ToolStripButton CancelButton;
        public Panel WorkPanel;
        public ToolStripButton NewButton;
    }
}
