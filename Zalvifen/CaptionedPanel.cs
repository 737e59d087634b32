/*
 * Builds a framed panel with a caption bar docked on top and a content panel filling the rest;
 * Text, caption visibility and highlighting pass straight through to the caption bar. A mouse
 * release inside the caption's close-button rectangle raises MouseUpRequested, and caption clicks
 * are re-raised as this control's Click. Entering the control switches the caption to its header
 * style, and leaving switches it back. The constructor runs InitializeLayout, which every property
 * needs because each dereferences CaptionBar.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
    public class CaptionedPanel : TextBoxFrame
    {
        /// <summary>
        /// Backing delegate for MouseUpRequested; the event accessors add and remove handlers under
        /// a lock on this control.
        /// </summary>
        public MouseClickHandler MouseUpHandlers;
        public Panel ContentPanel;
        public PaneCaption CaptionBar;
        public System.ComponentModel.IContainer Components6 = null;

        public CaptionedPanel()
        {
            InitializeLayout();
        }

        public override string Text
        {
            get
            {
                return CaptionBar.Text;
            }
            set
            {
                CaptionBar.Text = value;
            }
        }

        public bool IsCaptionVisible
        {
            get
            {
                return CaptionBar.Visible;
            }
            set
            {
                CaptionBar.Visible = value;
            }
        }

        /// <summary>
        /// Highlighting is the visibility of the caption's close button.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                return CaptionBar.ShowCloseButton;
            }
            set
            {
                CaptionBar.ShowCloseButton = value;
            }
        }

        public event MouseClickHandler MouseUpRequested
        {
            add
            {
                lock (this)
                {
                    MouseUpHandlers += value;
                }
            }
            remove
            {
                lock (this)
                {
                    MouseUpHandlers -= value;
                }
            }
        }

        /// <summary>
        /// Content visibility makes the designer serialize the controls placed inside the panel
        /// rather than the property itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel Content
        {
            get
            {
                return ContentPanel;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Handlers run only when some are attached and the release point, in this control's
            // coordinates, lies inside the close-button rectangle.
            if (CaptionBar.GetCloseButtonBounds().Contains(e.Location) && MouseUpHandlers != null)
            {
                MouseUpHandlers(this, e);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            CaptionBar.UseHeaderStyle = true;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            CaptionBar.UseHeaderStyle = false;
        }

        /// <summary>
        /// Forces a full repaint when attached to a Layout event.
        /// </summary>
        public void HandleLayout(object sender, LayoutEventArgs e)
        {
            Invalidate();
        }

        public void HandleCaptionClick(Object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Components6 != null)
            {
                Components6.Dispose();
            }

            base.Dispose(disposing);
        }

        public void InitializeLayout()
        {
            CaptionBar = new PaneCaption();
            ContentPanel = new Panel();
            SuspendLayout();
            CaptionBar.AlwaysUseInactive = false;
            CaptionBar.AntiAlias = false;
            CaptionBar.Dock = System.Windows.Forms.DockStyle.Top;
            CaptionBar.Location = new System.Drawing.Point(1, 1);
            CaptionBar.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            CaptionBar.Name = "paneCaption";
            CaptionBar.Size = new System.Drawing.Size(259, 28);
            CaptionBar.TabIndex = 0;
            CaptionBar.Click += new System.EventHandler(HandleCaptionClick);
            ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            ContentPanel.Location = new System.Drawing.Point(1, 29);
            ContentPanel.Name = "pnlContent";
            ContentPanel.Size = new System.Drawing.Size(259, 249);
            ContentPanel.TabIndex = 1;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Adding the fill panel before the top-docked caption makes the caption dock first, so
            // the panel fills only the space below it.
            Controls.Add(ContentPanel);
            Controls.Add(CaptionBar);
            Name = "PanelUC";
            // One pixel of padding leaves the frame border visible, hence child widths of 259
            // inside a 261-pixel control.
            Padding = new System.Windows.Forms.Padding(1);
            Size = new System.Drawing.Size(261, 276);
            ResumeLayout(false);
        }
    }
}
