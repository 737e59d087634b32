using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalvifen
{
    /// <summary>
    /// A user control designed to act as a banner at the top of a Panel.
    /// </summary>
    public class HeaderBar : UserControl
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so callers that hold the CloseButton
        /// reference keep a live button for the life of the control.
        /// </summary>
        public CloseButton2 Closer = null;
        public System.Windows.Forms.ToolTip HintPopup = null;
        public int BarSize = 12;
        public bool InnerBorderVisible = false;
        public bool IsHighlighted = false;
        /// <summary>
        /// Backing delegate for HeaderClicked; it stays null until the first handler subscribes,
        /// which is why OnMouseUp checks it before calling.
        /// </summary>
        public MouseEventHandler HeaderClickHandlers = null;
        /// <summary>
        /// ToggleMode.On lays the bar down the left edge with BarSize as its width; any other value
        /// lays it across the top with BarSize as its height.
        /// </summary>
        public ToggleMode Direction = ToggleMode.Off;
        /// <summary>
        /// Shared by ClickEnabled, so turning off the close button also turns off HeaderClicked
        /// events.
        /// </summary>
        public bool HasCloseButton = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderBar"/> class.
        /// </summary>
        public HeaderBar()
        {
            // Double buffering avoids flicker, since OnPaint draws the bar first and then
            // overdraws the inner border area.
            this.DoubleBuffered = true;
            HintPopup = new System.Windows.Forms.ToolTip();
            HintPopup.AutoPopDelay = 5000;
            HintPopup.InitialDelay = 1000;
            HintPopup.ReshowDelay = 500;
            // The tooltip is registered and then left inactive; CloseButton2 receives the same
            // ToolTip instance to show its own "Close" hint.
            this.HintPopup.SetToolTip(this, "Title");
            HintPopup.Active = false;
            Closer = new CloseButton2(this, HintPopup);
            Closer.Priority = 1;
            Closer.Inset = 2;
            Closer.Tip = "Close";
        }

        /// <summary>
        /// Whether the Bar as a whole has focus.
        /// </summary>
        /// <value><c>true</c> if there's any element has focus; otherwise, <c>false</c>.</value>
        public bool Highlighted
        {
            get
            {
                return IsHighlighted;
            }
            set
            {
                // Only a real change invalidates the header, so setting the same value again
                // causes no repaint.
                if (value != IsHighlighted)
                {
                    // Invalidate only queues a repaint, so storing the new value on the next line
                    // still lands before painting happens.
                    this.Invalidate(GetHeaderBounds());
                    IsHighlighted = value;
                }
            }
        }

        /// <summary>
        /// Raised from OnMouseUp only when ClickEnabled is true and the release point falls inside
        /// GetButtonBounds.
        /// </summary>
        public event MouseEventHandler HeaderClicked
        {
            add
            {
                HeaderClickHandlers += value;
            }
            remove
            {
                HeaderClickHandlers -= value;
            }
        }

        /// <summary>
        /// Gets or sets whether the inner border is drawn.
        /// </summary>
        /// <value><c>true</c> if the inner border is drawn; otherwise, <c>false</c>.</value>
        public bool ShowInnerBorder
        {
            get
            {
                return InnerBorderVisible;
            }
            set
            {
                InnerBorderVisible = value;
            }
        }
        /// <summary>
        /// Gets or sets the size of the bar.
        /// </summary>
        /// <value>The size of the bar.</value>
        public int HeaderSize
        {
            get
            {
                return BarSize;
            }
            set
            {
                BarSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the orientation of the bar.
        /// </summary>
        /// <value>The orientation of the bar.</value>
        public ToggleMode Orientation
        {
            get
            {
                return Direction;
            }
            set
            {
                Direction = value;
            }
        }
        /// <summary>
        /// Gets whether the Decorations should be displayed.
        ///                             </summary>
        ///                             <value><c>true</c> if [show decorations]; otherwise, <c>false</c>.</value>
        public bool ClickEnabled
        {
            get
            {
                return HasCloseButton;
            }
            set
            {
                HasCloseButton = value;
            }
        }

        /// <summary>
        /// Gets the close button.
        /// </summary>
        /// <value>The close button.</value>
        public CloseButton2 CloseButton
        {
            get
            {
                return Closer;
            }
        }

        #region Drawing

        /// <summary>
        /// Draws the actual bar (happens first, under the caption text).
        /// </summary>
        /// <param name="g">The Graphics object to draw to.</param>
        /// <param name="drawArea">The area of the control that needs to be rendered.</param>
        public void DrawHeader(Graphics g, Rectangle drawArea)
        {
            // We don't do anything here in the base control, because we want to be able to handle anything that we draw as extensions of the caption area.
        }

        /// <summary>
        /// Draws the Caption area (the top bit).
        /// </summary>
        /// <param name="g">The Graphics object to draw to.</param>
        /// <param name="drawArea">The area of the control that needs to be rendered.</param>
        public void DrawHeaderBackground(Graphics g, Rectangle drawArea)
        {
            // The highlighted state draws the ExplorerBar header background, and the normal state
            // draws the group head, so focus shows as a different header look.
            System.Windows.Forms.VisualStyles.VisualStyleRenderer vcsr = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(IsHighlighted ? System.Windows.Forms.VisualStyles.VisualStyleElement.ExplorerBar.HeaderBackground.Normal : System.Windows.Forms.VisualStyles.VisualStyleElement.ExplorerBar.NormalGroupHead.Normal);
            vcsr.DrawBackground(g, drawArea);
        }

        /// <summary>
        /// Gets the close button area.
        /// </summary>
        /// <returns>A Rectangle that describes the close button area of the control.</returns>
        public virtual Rectangle GetButtonBounds()
        {
            // The base control returns an empty rectangle, so Contains never matches,
            // HeaderClicked never fires and the close button gets no hit area unless a subclass
            // overrides this.
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Does the main drawing to the control surface.
        /// </summary>
        /// <param name="g">The Graphics object to draw to.</param>
        /// <param name="drawRectangle">The area of the control that needs to be rendered.</param>
        public void PaintBackground(Graphics g, Rectangle drawRectangle)
        {

            // The button is drawn as pressed while Orientation is On.
            ButtonPainter.DrawButton(g, drawRectangle, (Orientation == ToggleMode.On), IsHighlighted);
            if (HasCloseButton)
                Closer.Paint(g);
        }

        public Rectangle GetHeaderBounds()
        {
            Rectangle barRectangle;
            // Example: with BarSize 12 on a 200x30 control, a vertical bar is (0,1,12,28) and a
            // horizontal one is (1,0,198,12), which is one pixel shorter at each end.
            if (Direction == ToggleMode.On)
            {
                barRectangle = new Rectangle(0, 0, BarSize, this.Height);
                barRectangle.Inflate(0, -1);
            }
            else
            {
                barRectangle = new Rectangle(0, 0, this.Width, BarSize);
                barRectangle.Inflate(-1, 0);
            }

            return barRectangle;
        }
        #endregion

        #region Event Overrides
        /// <summary>
        /// Handles the drawing/painting.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventsArgs"/> object that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle barRectangle = this.GetHeaderBounds();
            PaintBackground(e.Graphics, barRectangle);
            // Now handle the text editbox type frame
            Rectangle drawRect;
            // The frame fills whatever the bar leaves over; a control smaller than BarSize gives
            // this rectangle a negative width or height.
            if (InnerBorderVisible)
            {
                if (Direction == ToggleMode.On)
                    drawRect = new Rectangle(BarSize, 0, this.Width - BarSize, this.Height);
                else
                    drawRect = new Rectangle(0, BarSize, this.Width, this.Height - BarSize);

                // Now fill in the background
                if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal))
                {
                    VisualStyleRenderer vsr = new VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal);
                    vsr.DrawBackground(e.Graphics, drawRect);
                    // Shrinking by one pixel keeps the themed edge visible around the BackColor
                    // fill.
                    drawRect.Inflate(-1, -1);
                    SolidBrush tempBrush = new SolidBrush(this.BackColor);
                    e.Graphics.FillRectangle(tempBrush, drawRect);
                    tempBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Handles resizing.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The hit area depends on the control size, so it has to be recomputed on every
            // resize.
            if (Closer != null && HasCloseButton)
            {
                Closer.HitArea = this.GetButtonBounds();
            }
            this.Invalidate();
        }


        /// <summary>
        /// Handles moving (for hilighting buttons).
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (HasCloseButton)
                Closer.UpdateHover(e);
        }

        /// <summary>
        /// Handles clicking down (pressing) a button
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Handles releasing a button
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ClickEnabled)
            {
                Rectangle buttonBounds = GetButtonBounds();
                if (buttonBounds.Contains(e.Location) && HeaderClickHandlers != null)
                {
                    HeaderClickHandlers(this, e);
                }
            }

        }

        /// <summary>
        /// Handles the control gaining focus.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // The field is set directly rather than through Highlighted, so the header repaints
            // even when the value has not changed.
            IsHighlighted = true;
            this.Invalidate(GetHeaderBounds()); // Needed because of .NET's impression that if one members gets focus all do, which ain't true.
        }

        /// <summary>
        /// Handles the control losing focus.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            IsHighlighted = false;
            this.Invalidate(GetHeaderBounds());  // Needed because of .NET's impression that if one members gets focus all do, which ain't true.
        }
        #endregion
    }
}
