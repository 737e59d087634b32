/*
 * An owner-drawn list of views, each row a gradient with an icon and a name, which raises
 * ViewChanged when the selection changes. Mouse movement records the row under the pointer so
 * DrawView can paint it in the hover colors. Leaving the list resets that index to ~0, which is
 * -1. AddView grows the control's height to fit every row.
 */
namespace Zalvifen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.Data.OleDb;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;

    public class ViewBar : UserControl
    {
        public const int IconMargin = 5;
        public const int IconSize = 24;
        public const int IconBoxSize = 24;

        /// <summary>
        /// Factors and positions pair by index: the gradient is 8% of the way to the second color
        /// at 32% of the row's height.
        /// </summary>
        public float[] GradientFactors = { 0.0f, 0.08f, 1.0f } ;
        public float[] GradientPositions = { 0.0f, 0.32f, 1.0f } ;
        /// <summary>
        /// DrawView reads only the first two colors of each array, as the gradient's start and end.
        /// </summary>
        public Color[] NormalColors = { Color.FromArgb(253, 253, 253), Color.FromArgb(165, 160, 220) } ;
        public Color[] SelectedColors = { Color.FromArgb(253, 253, 253), Color.FromArgb(222, 220, 100), Color.FromArgb(255, 255, 250) } ;
        public Color[] HoverColors = { Color.FromArgb(253, 253, 253), Color.FromArgb(252, 180, 100), Color.FromArgb(255, 250, 250) } ;

        public StatusChangedHandler ViewChangedCallbacks;

        /// <summary>
        /// Add and remove lock on the instance, so handlers can be added from several threads
        /// without one being lost.
        /// </summary>
        public event StatusChangedHandler ViewChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ViewChangedCallbacks += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ViewChangedCallbacks -= value;
            }
        }

        public int HoverIndexValue;

        // Fields
        public IContainer Components = null;
        public ListBox ViewList;

        // Methods
        public ViewBar()
        {
            InitializeComponent();

            Font = UiFonts.BoldFont;

            // ~0 is -1, the value IndexFromPoint returns when no row is under the point, so no row
            // starts out hovered.
            HoverIndex = ~0;
        }

        public ViewInfo SelectedView
        {
            get
            {
                return ViewList.SelectedItem as ViewInfo;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return ViewList.SelectedIndex;
            }
            set
            {
                ViewList.SelectedIndex = value;
            }
        }

        public void AddView(ViewInfo view)
        {
            ViewList.Items.Add(view);
            // With 33-pixel rows, three views give 33 * 3 + 2 = 101 pixels.
            Height = ViewList.ItemHeight * ViewList.Items.Count + 2;
        }

        public void DrawView(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            // DrawItem can fire with index -1, for example on an empty list; only the background
            // is drawn then.
            if (e.Index < 0)
                return;

            ViewInfo wStart = ViewList.Items[e.Index] as ViewInfo;
            Brush wBrush = Brushes.Black;

            // Hover takes precedence over selection, so a selected row under the pointer is drawn
            // in the hover colors.
            Color wColor1 = HoverIndex == e.Index ? HoverColors[0] :
                (e.State & DrawItemState.Selected) != 0 ?
                SelectedColors[0] : NormalColors[0];

            Color wColor2 = HoverIndex == e.Index ? HoverColors[1] :
                (e.State & DrawItemState.Selected) != 0 ?
                SelectedColors[1] : NormalColors[1];

            LinearGradientBrush wGradientBrush = new LinearGradientBrush(
                e.Bounds, wColor1, wColor2,
                LinearGradientMode.Vertical);

            wGradientBrush.Blend = new Blend {
                Factors = GradientFactors,
                Positions = GradientPositions
            };

            e.Graphics.FillRectangle(wGradientBrush, e.Bounds);

            // The border starts one pixel left of the row and is one pixel wider.
            e.Graphics.DrawRectangle(DisplayStyles.AccentPenAccess,
                e.Bounds.Left - 1, e.Bounds.Top,
                e.Bounds.Width + 1, e.Bounds.Height);

            // A 24-pixel box, 5 pixels in from the left and centered vertically; with 33-pixel
            // rows it sits (33 - 24) / 2 = 4 pixels below the top.
            Rectangle wRect = new Rectangle(e.Bounds.Left + 5,
                e.Bounds.Top + (e.Bounds.Height - 24) / 2,
                24, 24);

            e.Graphics.DrawIcon(wStart.Icon, wRect);

            StringFormat wFormat = new StringFormat();
            wFormat.LineAlignment = StringAlignment.Center;

            wRect = e.Bounds;
            // Shrinks the text area by 34 on each side, which equals margin, icon and margin again
            // (5 + 24 + 5), so the name starts after the icon.
            wRect.Inflate(-34, 0);
            e.Graphics.DrawString(
                wStart.ViewName, UiFonts.BoldFont,
                wBrush, wRect, wFormat);

            wGradientBrush.Dispose();
        }

        /// <summary>
        /// Returning true reports every previewed key message as handled.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            return true;
        }

        public int HoverIndex
        {
            get
            {
                return HoverIndexValue;
            }
            set
            {
                HoverIndexValue = value;
            }
        }

        public void HandleSelectionChanged(object sender, EventArgs e)
        {
            OnViewChanged(e);
        }

        public virtual void OnViewChanged(EventArgs e)
        {
            if (ViewChangedCallbacks != null)
                ViewChangedCallbacks(this, e);
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
            int wItemIndex = ViewList.IndexFromPoint(e.Location);
            if (wItemIndex != HoverIndex)
            {
                HoverIndex = wItemIndex;
                // Repaints only when the hovered row changes, and Update draws at once instead of
                // waiting.
                ViewList.Invalidate();
                ViewList.Update();
            }
        }

        public void HandleMouseLeave(object sender, EventArgs e)
        {
            HoverIndex = ~0;
            ViewList.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.ViewList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lbxViews
            // 
            this.ViewList.BorderStyle = BorderStyle.None;
            this.ViewList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViewList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ViewList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ViewList.FormattingEnabled = true;
            this.ViewList.ItemHeight = 33;
            this.ViewList.Location = new System.Drawing.Point(0, 0);
            this.ViewList.Name = "lbxViews";
            this.ViewList.Size = new System.Drawing.Size(166, 165);
            this.ViewList.TabIndex = 0;
            this.ViewList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawView);
            this.ViewList.SelectedIndexChanged += new System.EventHandler(this.HandleSelectionChanged);
            this.ViewList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove);
            this.ViewList.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
            // 
            // PimBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ViewList);
            this.Name = "PimBar";
            this.Size = new System.Drawing.Size(166, 173);
            this.ResumeLayout(false);

        }
    }
}
