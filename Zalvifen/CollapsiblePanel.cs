/*
 * A panel with a fixed-height header strip drawn above a single docked content control, with an
 * expand/collapse button at the right end of the header. The constructor pads the top by the
 * header height so docked content starts below the header, and creates the button and a shared
 * tooltip that starts inactive. Painting happens in OnPaintBackground, which draws the body or
 * header fill, then the button, then the optional icon and title. A click on the toggle square
 * calls Expand or Collapse, which flip State, raise the matching event and set the button's mode.
 * A click elsewhere in the header moves focus into the content.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
	public class CollapsiblePanel : Panel
	{
		public const int ToggleSize = 16;
		public const int IconSize = 18;
		public ToolTip TitleToolTip = null;
		public ExpandCollapseButton Collapser = null;
		public Switch CurrentHover = Switch.Disabled;
		/// <summary>
		/// Starts as Multiple, which Collapse sets and Expand clears, so the first toggle click
		/// calls Expand.
		/// </summary>
		public ExpandState State = ExpandState.Multiple;
		public System.Windows.Forms.Control ContentControl = null;
		public EventHandler CollapsedHandler = null;
		public EventHandler ExpandedHandler = null;
		public string TitleText = null;
		public Icon IconImage = null;

		public CollapsiblePanel() : base()
		{
			this.ResizeRedraw = true;
			this.DoubleBuffered = true;
			// All sides get 1 pixel, then Top is raised to the header height plus that pixel, so a
			// Fill-docked content control is laid out beneath the header strip.
			Padding padding = new Padding();
			padding.All = 1;
			padding.Top = DisplayStyles.RowHeight + 1;
			this.Padding = padding;
			this.BorderStyle = BorderStyle.None;

			this.TitleToolTip = new ToolTip();
			this.TitleToolTip.AutoPopDelay = 5000;
			this.TitleToolTip.InitialDelay = 1000;
			this.TitleToolTip.ReshowDelay = 500;
			this.TitleToolTip.SetToolTip(this, "Title");
			// The tooltip is bound to the panel but inactive, so nothing shows until something
			// sets Active.
			this.TitleToolTip.Active = (false);

			Collapser = new ExpandCollapseButton(this, TitleToolTip);
			Collapser.Priority = 5;
			Collapser.Inset = 2;
			Collapser.Tip = "Collapse";
		}


		public ExpandCollapseButton CollapseControl { get {return Collapser;}}
		public System.Windows.Forms.Control Content { get {return ContentControl;}}
		/// <summary>
		/// Must be called before the panel can take focus, because OnEnter and header clicks call
		/// ContentControl.Focus without a null check. Fill docking combined with the top padding
		/// keeps the content below the header.
		/// </summary>
		public void SetContent(System.Windows.Forms.Control control)
		{
			ContentControl = control;
			ContentControl.Location = new Point(0, 0);
			ContentControl.Dock = DockStyle.Fill;
			this.Controls.Add(ContentControl);
		}

		/// <summary>
		/// Handlers are stored in CollapsedHandler. The Synchronized attribute makes add and remove
		/// lock on the panel instance, so concurrent subscribers do not lose updates to the
		/// delegate field.
		/// </summary>
		public event EventHandler Collapsed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { CollapsedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { CollapsedHandler -= value; }
		}
		public event EventHandler Expanded
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { ExpandedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { ExpandedHandler -= value; }
		}

		public string Title { get {return TitleText;} set {TitleText = value;}}
		public System.Drawing.Icon Icon { get {return IconImage;} set {IconImage = value;}}

		/// <summary>
		/// Paints the body area below the header in the text-box style, then paints the header in
		/// an explorer-bar style that changes with focus. The parent background is drawn first so
		/// transparent parts of the header show what lies behind. Only the width and height of
		/// Bounds are used; its location is replaced by panel-local coordinates.
		/// </summary>
		public void DrawHeader(System.Windows.Forms.PaintEventArgs e)
		{
			System.Windows.Forms.VisualStyles.VisualStyleRenderer bodyRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal);
			Rectangle body = this.Bounds;
			body.Location = new Point(0, DisplayStyles.RowHeight);
			body.Height = (this.Bounds.Height - DisplayStyles.RowHeight);
			bodyRenderer.DrawBackground(e.Graphics, body);

			System.Windows.Forms.VisualStyles.VisualStyleRenderer headerRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(this.ContainsFocus ? System.Windows.Forms.VisualStyles.VisualStyleElement.ExplorerBar.HeaderBackground.Normal : System.Windows.Forms.VisualStyles.VisualStyleElement.ExplorerBar.NormalGroupHead.Normal);
			Rectangle header = this.GetHeaderBounds();
			headerRenderer.DrawParentBackground(e.Graphics, header, this);
			headerRenderer.DrawBackground(e.Graphics, header);
		}
		public void PaintBackgroundArea(System.Windows.Forms.PaintEventArgs e)
		{
			// The visual-style body fill is used only when styles are enabled and the element
			// exists; otherwise the header is filled with a flat color instead. In both cases the
			// header button face is painted on top.
			if(System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal))
			{
				System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal);
				Rectangle body = this.Bounds;
				body.Location = new Point(0, DisplayStyles.RowHeight);
				body.Height = (this.Bounds.Height - DisplayStyles.RowHeight);
				renderer.DrawBackground(e.Graphics, body);
			}
			else
			{
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(ColorTheme.LightBlue);
				e.Graphics.FillRectangle(brush, GetHeaderBounds());
				brush.Dispose();
			}
			ButtonPainter.DrawButton(e.Graphics, this.GetHeaderBounds(), false, this.ContainsFocus);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The x position of the toggle depends on the width, so the button's hit area must
			// follow every resize. The null check covers calls that can arrive while Collapser is
			// still null.
			if(Collapser != null) Collapser.HitArea = (this.GetToggleBounds());
			this.Invalidate(this.GetHeaderBounds());
		}

		/// <summary>
		/// Draw order matters: the fill goes first, then the button, then the icon and title on
		/// top. Text starts 2 pixels in and shifts 20 pixels right when an icon is present (18
		/// pixels wide plus a 2-pixel gap).
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			this.PaintBackgroundArea(e);
			Collapser.Paint(e.Graphics);

			int left = 2;

			if(Icon != null)
			{
				Rectangle iconBounds = new Rectangle();
				// Vertically centers the 18-pixel icon; with a 24-pixel row height it lands at y =
				// 3.
				iconBounds.Location = new Point(left, (DisplayStyles.RowHeight - IconSize) / 2);
				iconBounds.Width = IconSize;
				iconBounds.Height = IconSize;
				e.Graphics.DrawIcon(Icon, iconBounds);
				left += 20;
			}
			if(Title != null)
			{
				// Width is capped at 300 for measuring, but only the height is used, to center the
				// text in the header row.
				System.Drawing.SizeF titleSize = e.Graphics.MeasureString(Title, DisplayStyles.HeaderFont, 300);
				Point titleLocation = new Point(left, (DisplayStyles.RowHeight - (int)titleSize.Height) / 2);
				e.Graphics.DrawString(Title, DisplayStyles.HeaderFont, this.ContainsFocus ? BrushPalette.AccentBrush : BrushPalette.LightBrush, titleLocation);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Focus is passed straight into the content, and the header repaint then picks up the
			// focused colors.
			if(!ContentControl.ContainsFocus) ContentControl.Focus();
			this.Invalidate(GetHeaderBounds());
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Collapser.State = Direction.Forward;
			this.Invalidate(GetHeaderBounds());
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// The panel's hover flag is updated before the base handlers run and the button's
			// hover after them, both from the same event.
			Point location = e.Location;
			UpdateHover(location);

			base.OnMouseMove(e);

			Collapser.UpdateHover(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Rectangle toggle = this.GetToggleBounds();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			Rectangle toggle = this.GetToggleBounds();
			if(toggle.Contains(e.Location))
			{
				// Toggle clicks are checked first because the toggle square lies inside the header
				// area.
				if(State == ExpandState.Single) Collapse(); else Expand();
				Rectangle updatedToggle = this.GetToggleBounds();
				this.Invalidate(updatedToggle);
			}
			else
			{
				Rectangle header = this.GetHeaderBounds();
				if(header.Contains(e.Location))
				{
					if(!this.ContainsFocus)
					{
						ContentControl.Focus();
					}
					this.Invalidate(this.GetHeaderBounds());
				}
			}
		}

		/// <summary>
		/// Invalidates the whole panel, not only the header, and does so only when the pointer
		/// crosses the header boundary, so moves within one region cause no repaint.
		/// </summary>
		public void UpdateHover(Point location)
		{
			Rectangle header = this.GetHeaderBounds();
			if(header.Contains(location))
			{
				if(CurrentHover == Switch.Disabled)
				{
					CurrentHover = Switch.Enabled;
					this.Invalidate();
				}
			}
			else
			{
				if(CurrentHover == Switch.Enabled)
				{
					CurrentHover = Switch.Disabled;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns panel-local coordinates: full width, top row only.
		/// </summary>
		public Rectangle GetHeaderBounds()
		{
			Rectangle bounds = this.Bounds;
			bounds.Location = new Point(0, 0);
			bounds.Height = DisplayStyles.RowHeight;
			return bounds;
		}
		public Rectangle GetToggleBounds()
		{
			Rectangle bounds = this.Bounds;
			// Places a 16-pixel square 4 pixels from the right edge, vertically centered; on a
			// panel 200 pixels wide it starts at x = 180.
			bounds.Location = new Point(this.Bounds.Width - CollapsiblePanel.ToggleSize - 4, (DisplayStyles.RowHeight - CollapsiblePanel.ToggleSize) / 2);
			bounds.Width = ToggleSize;
			bounds.Height = ToggleSize;
			return bounds;
		}

		public ExpandState CurrentState {get {return State;}}
		public int HeaderHeight {get {return DisplayStyles.RowHeight;}}

		/// <summary>
		/// Guarded by State, so calling it when already collapsed does nothing and raises no event.
		/// Subscribers run before the button's mode changes.
		/// </summary>
		public void Collapse()
		{
			if(State == ExpandState.Single)
			{
				State = ExpandState.Multiple;
				if(CollapsedHandler != null) CollapsedHandler(this, new System.EventArgs());
				Collapser.Mode = ToggleState.Off;
			}
		}

		/// <summary>
		/// Mirror of Collapse: it does nothing unless State is Multiple.
		/// </summary>
		public void Expand()
		{
			if(State == ExpandState.Multiple)
			{
				State = ExpandState.Single;
				if(ExpandedHandler != null) ExpandedHandler(this, new System.EventArgs());
				Collapser.Mode = ToggleState.On;
			}
		}
	}
}
