/*
 * Draws a panel caption strip: a button-style background, an optional icon or image, the caption
 * text trimmed with an ellipsis, and optional close and minimize buttons. Appearance setters store
 * the value, rebuild any brush that depends on it and invalidate, so the next paint picks up the
 * change. Active and AlwaysUseInactive together choose between the active and inactive brush sets.
 * Button hit areas are recomputed on each resize. On mouse-up, CloseClicked or MinimizeClicked is
 * raised when the release point lies inside a visible button's bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalvifen {
	/// <summary>
	/// A Caption UI control for showing headers for a panel.
	/// </summary>
	public class PaneCaption : UserControl, IDisposable {
		/// <summary>
		/// Shared by both buttons; it is created inactive, so no tip shows until something turns it
		/// on.
		/// </summary>
		public ToolTip Tips = null;

		public bool ActiveFlag = false;
		public bool AntiAliasValue = false;
		public bool AlwaysUseInactiveValue = false;
		public bool ShowCloseButtonValue = false;
		public bool ShowMinimizeButtonValue = false;

		public string CaptionTextValue = String.Empty;
		public CloseButton2 CloseButtonInstance = null;
		public DropDownButton MinimizeButtonInstance = null;

		public Color ActiveTextColorValue = Color.Black;
		public Color InactiveTextColorValue = Color.White;
		public Color ActiveGradientLowValue = Color.FromArgb(255, 165, 78);
		public Color ActiveGradientHighValue = Color.FromArgb(255, 225, 155);
		public Color InactiveGradientLowValue = Color.FromArgb(3, 55, 145);
		public Color InactiveGradientHighValue = Color.FromArgb(90, 135, 215);

		/// <summary>
		/// Created by the text color setters and replaced on every change, with the old brush
		/// disposed first.
		/// </summary>
		public SolidBrush ActiveTextBrush;
		public SolidBrush InactiveTextBrush;
		/// <summary>
		/// Sized to DisplayRectangle by UpdateGradients, so they must be rebuilt when the control's
		/// size changes.
		/// </summary>
		public LinearGradientBrush ActiveGradient;
		public LinearGradientBrush InactiveGradient;

		public StringFormat CaptionStringFormat = new StringFormat();

		/// <summary>
		/// Backing delegates for the CloseClicked and MinimizeClicked events; OnMouseUp invokes
		/// them directly and skips the call when they are null.
		/// </summary>
		public MouseClickHandler CloseClickedHandler = null;
		public MouseClickHandler MinimizeClickedHandler = null;
		public bool UseHeaderStyleValue = false;

		public Icon CaptionIconValue = null;
		public Image CaptionImageValue = null;

		public PaneCaption() {
			InitializeComponent();
			// Owner drawing with double buffering, repainted whole on every resize, because the
			// icon, text and button positions all depend on the size.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			// Single line, vertically centered, and cut with an ellipsis when the text is wider
			// than the space left after the icon.
			CaptionStringFormat.FormatFlags = StringFormatFlags.NoWrap;
			CaptionStringFormat.LineAlignment = StringAlignment.Center;
			CaptionStringFormat.Trimming = StringTrimming.EllipsisCharacter;

			Tips = new ToolTip();
			Tips.AutoPopDelay = 5000;
			Tips.InitialDelay = 1000;
			Tips.ReshowDelay = 500;
			Tips.SetToolTip(this, "Title");
			Tips.Active = false;
			// The buttons are created only after InitializeComponent, so the size change it
			// triggers finds them still null; OnSizeChanged checks for that.
			CloseButtonInstance = new CloseButton2(this, Tips);

			MinimizeButtonInstance = new DropDownButton(this, Tips);
			MinimizeButtonInstance.Priority = 4;

			// Assigning through the properties rather than the fields is what creates the two text
			// brushes, which start out null.
			ActiveTextColor = ActiveTextColorValue;
			InactiveTextColor = InactiveTextColorValue;

			// Builds the gradients for the 201 by 36 size set in InitializeComponent; with a zero
			// size it would leave them null.
			UpdateGradients();
		}

		public event MouseClickHandler CloseClicked {
			add { CloseClickedHandler += value; }
			remove { CloseClickedHandler -= value; }
		}

		public event MouseClickHandler MinimizeClicked {
			add { MinimizeClickedHandler += value; }
			remove { MinimizeClickedHandler -= value; }
		}

		#region Class Properties

		public bool UseHeaderStyle {
			get { return UseHeaderStyleValue; }
			set {
				// Only a real change of the flag triggers a repaint.
				if (value != UseHeaderStyleValue) {
					Invalidate();
					UseHeaderStyleValue = value;
				}
			}
		}

		public Icon CaptionIcon {
			get { return CaptionIconValue; }
			set { CaptionIconValue = value; }
		}

		public Icon Icon {
			get { return CaptionIcon; }
			set { CaptionIcon = value; }
		}

		public Image CaptionImage {
			get { return CaptionImageValue; }
			set { CaptionImageValue = value; }
		}

		public CloseButton2 CloseButton {
			get { return CloseButtonInstance; }
		}

		public DropDownButton MinimizeButton {
			get { return MinimizeButtonInstance; }
		}

		[DefaultValue(false), Category("Appearance"), Description("If should draw the text as antialiased.")]
		public bool AntiAlias {
			get { return AntiAliasValue; }
			set {
				AntiAliasValue = value;
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "Black"), Category("Appearance"), Description("Color of the text when active.")]
		public Color ActiveTextColor {
			get { return ActiveTextColorValue; }
			set {
				// Color.Empty resets to the default instead of being stored; each of the color
				// setters follows this rule with its own default.
				if (value == Color.Empty) {
					value = Color.Black;
				}
				ActiveTextColorValue = value;

				// Disposing before replacing keeps one live brush per text color.
				if (ActiveTextBrush != null) ActiveTextBrush.Dispose();
				ActiveTextBrush = new SolidBrush(ActiveTextColorValue);
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "White"), Category("Appearance"), Description("Color of the text when inactive.")]
		public Color InactiveTextColor {
			get { return InactiveTextColorValue; }
			set {
				if (value == Color.Empty) {
					value = Color.White;
				}
				InactiveTextColorValue = value;

				if (InactiveTextBrush != null) InactiveTextBrush.Dispose();
				InactiveTextBrush = new SolidBrush(InactiveTextColorValue);
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "255, 165, 78"), Category("Appearance"), Description("Low color of the active gradient.")]
		public Color ActiveGradientLow {
			get { return ActiveGradientLowValue; }
			set {
				if (value == Color.Empty) {
					value = Color.FromArgb(255, 165, 78);
				}
				ActiveGradientLowValue = value;

				// Both gradient brushes are rebuilt, even though only one color changed.
				UpdateGradients();
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "255, 225, 155"), Category("Appearance"), Description("High color of the active gradient.")]
		public Color ActiveGradientHigh {
			get { return ActiveGradientHighValue; }
			set {
				if (value == Color.Empty) {
					value = Color.FromArgb(255, 225, 155);
				}
				ActiveGradientHighValue = value;

				UpdateGradients();
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "3, 55, 145"), Category("Appearance"), Description("Low color of the inactive gradient.")]
		public Color InactiveGradientLow {
			get { return InactiveGradientLowValue; }
			set {
				if (value == Color.Empty) {
					value = Color.FromArgb(3, 55, 145);
				}
				InactiveGradientLowValue = value;

				UpdateGradients();
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "90, 135, 215"), Category("Appearance"), Description("High color of the inactive gradient.")]
		public Color InactiveGradientHigh {
			get { return InactiveGradientHighValue; }
			set {
				if (value == Color.Empty) {
					value = Color.FromArgb(90, 135, 215);
				}
				InactiveGradientHighValue = value;

				UpdateGradients();
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the active brush only when the caption is active and does not always use the
		/// inactive colors. Every other combination gives the inactive one.
		/// </summary>
		public SolidBrush CurrentBrush {
			get {
				if (ActiveFlag && !AlwaysUseInactiveValue) {
					return ActiveTextBrush;
				} else {
					return InactiveTextBrush;
				}
			}
		}

		/// <summary>
		/// Makes the same choice as CurrentBrush: the active gradient only when Active is true and
		/// AlwaysUseInactive is false.
		/// </summary>
		public LinearGradientBrush CurrentGradient {
			get {
				if (ActiveFlag && !AlwaysUseInactiveValue) {
					return ActiveGradient;
				} else {
					return InactiveGradient;
				}
			}
		}

		/// <summary>
		/// Text and Caption share one backing field, so setting either one invalidates the control.
		/// </summary>
		public override string Text {
			get {
				return Caption;
			}
			set { Caption = value; }
		}

		[DefaultValue(""), Category("Appearance"), Description("Texting displayed in the caption.")]
		public string Caption {
			get { return CaptionTextValue; }
			set {
				CaptionTextValue = value;
				Invalidate();
			}
		}

		[DefaultValue(false), Category("Appearance"), Description("The active state of the caption, draws the caption with different gradient colors.")]
		public bool Active {
			get { return ActiveFlag; }
			set {
				ActiveFlag = value;
				Invalidate();
			}
		}

		[DefaultValue(false), Category("Appearance"), Description("True always uses the inactive state colors, false maintains an active and inactive state.")]
		public bool AlwaysUseInactive {
			get { return AlwaysUseInactiveValue; }
			set {
				AlwaysUseInactiveValue = value;
				Invalidate();
			}
		}

		[DefaultValue(false), Category("Appearance"), Description("Flag for showing or hiding the button for closing the host panel of this caption")]
		public bool ShowCloseButton {
			get { return ShowCloseButtonValue; }
			set {
				ShowCloseButtonValue = value;
				Invalidate();
			}
		}

		public bool ShowMinimizeButton {
			get { return ShowMinimizeButtonValue; }
			set {
				ShowMinimizeButtonValue = value;
				Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// Calls made through an IDisposable reference land here and release the four brushes.
		/// </summary>
		void IDisposable.Dispose() {
			DisposeBrushes();
		}

		/// <summary>
		/// The whole caption is drawn in the background pass. The buttons are then drawn on top of
		/// it, minimize first and close second.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			PaintCaption(e.Graphics, DisplayRectangle);

			if (ShowMinimizeButton) MinimizeButtonInstance.Paint(e.Graphics);

			if (ShowCloseButton) CloseButtonInstance.Paint(e.Graphics);
		}

		/// <summary>
		/// Fills with whichever gradient CurrentGradient picks from the active state.
		/// </summary>
		public void FillBackground(Graphics graphics, Rectangle bounds) {
			graphics.FillRectangle(CurrentGradient, bounds);
		}

		public void DrawHeaderBackground(Graphics graphics, Rectangle bounds) {
			// The themed element follows UseHeaderStyle. The parent background is drawn first so
			// that transparent parts of the element show the parent.
			VisualStyleRenderer renderer = new VisualStyleRenderer(UseHeaderStyle ? VisualStyleElement.ExplorerBar.HeaderBackground.Normal : VisualStyleElement.ExplorerBar.NormalGroupHead.Normal);
			renderer.DrawParentBackground(graphics, bounds, this);
			renderer.DrawBackground(graphics, bounds);
		}

		public bool IsThemeSupported() {
			// True only when visual styles are enabled and the current theme defines the header
			// background element.
			return VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ExplorerBar.HeaderBackground.Normal);
		}

		public void PaintCaption(Graphics graphics, Rectangle bounds) {
			// Docking left or right counts as vertical for the button background.
			bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			ButtonPainter.DrawButton(graphics, bounds, vertical, UseHeaderStyle);

			int left = DisplayStyles.CellPadding;
			if (CaptionIconValue != null || CaptionImageValue != null) {
				Rectangle session = new Rectangle();
				// The icon takes precedence over the image when both are set. For example, a 36
				// pixel high caption with a 16 pixel icon gives iconSize = min(32, 16) = 16 and a
				// top of (36 - 16) / 2 = 10, and the text then starts at CellPadding + 18.
				int iconSize = DisplayRectangle.Height - 4;
				if (CaptionIconValue != null) iconSize = iconSize < CaptionIconValue.Width ? iconSize : CaptionIconValue.Width;
				else iconSize = iconSize < CaptionImageValue.Width ? iconSize : CaptionImageValue.Width;
				session.Location = new Point(left, (DisplayRectangle.Height - iconSize) / 2);
				session.Width = iconSize;
				session.Height = iconSize;

				if (CaptionIconValue != null) graphics.DrawIcon(CaptionIconValue, session);
				else graphics.DrawImage(CaptionImageValue, session);

				left += session.Width + 2;
			}

			// The hint is only ever set, never reset, so with AntiAlias off the graphics keeps
			// whatever hint it already had.
			if (AntiAliasValue) graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

			RectangleF textBounds = new RectangleF(left, 0, DisplayRectangle.Width - left, DisplayRectangle.Height);

			// The text brush follows UseHeaderStyle, not the active state.
			bool condition = UseHeaderStyle;
			graphics.DrawString(CaptionTextValue, DisplayStyles.HeaderFont, condition ? BrushPalette.AccentBrush : BrushPalette.LightBrush, textBounds, CaptionStringFormat);
		}

		public Rectangle GetCloseButtonBounds() {
			// The margin is 2 pixels when DisplayStyles.Mode is Choice.No and 1 otherwise.
			int margin = DisplayStyles.Mode == Choice.No ? 2 : 1;
			int top = margin;
			int bottom = margin;

			int height;
			int width;

			// Docked top or bottom, the button is a square as tall as the caption minus both
			// margins, placed at the right edge. Every other dock, None included, gives a square
			// as wide as the caption minus both margins, at the top left. For example, 201 by 36
			// docked top with margin 2 gives (167, 2, 32, 32).
			if (Dock == DockStyle.Top || Dock == DockStyle.Bottom) {
				height = DisplayRectangle.Height - top - bottom;
				width = height;
				return new Rectangle(DisplayRectangle.Width - width - margin, top, width, height);

			} else {
				width = DisplayRectangle.Width - 2 * margin;
				height = width;
				return new Rectangle(margin, top, width, height);
			}
		}

		/// <summary>
		/// Placed one button width plus 4 pixels to the left of the close button; close bounds of
		/// (167, 2, 32, 32) give (131, 2, 32, 32).
		/// </summary>
		public Rectangle GetMinimizeButtonBounds() {
			Rectangle bounds = GetCloseButtonBounds();
			bounds.Offset(new Point(-bounds.Width - 4, 0));
			return bounds;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			// A click focuses the caption only in always-inactive mode.
			if (AlwaysUseInactiveValue) {
				Focus();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);

			// Bounds are recomputed here rather than read from HitArea. Only the release point is
			// tested, so pressing elsewhere and releasing on a button still raises that button's
			// event.
			if (ShowCloseButton) {
				Rectangle closeBounds = GetCloseButtonBounds();
				if (closeBounds.Contains(e.Location) && CloseClickedHandler != null) {
					CloseClickedHandler(this, e);
				}
			}

			if (ShowMinimizeButton) {
				Rectangle minimizeBounds = GetMinimizeButtonBounds();
				if (minimizeBounds.Contains(e.Location) && MinimizeClickedHandler != null) {
					MinimizeClickedHandler(this, e);
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);

			// Hover tracking goes to visible buttons only.
			if (ShowCloseButton) CloseButtonInstance.UpdateHover(e);
			if (ShowMinimizeButton) MinimizeButtonInstance.UpdateHover(e);
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);

			// Gradients are rebuilt for the new size only when the header theme is unavailable.
			if (!IsThemeSupported()) UpdateGradients();

			// The null checks cover the resize raised from InitializeComponent in the constructor,
			// before the buttons exist.
			if (CloseButtonInstance != null) CloseButtonInstance.HitArea = GetCloseButtonBounds();

			if (MinimizeButtonInstance != null) MinimizeButtonInstance.HitArea = GetMinimizeButtonBounds();
		}

		public void UpdateGradients() {
			// LinearGradientBrush rejects a rectangle with zero width or height, so nothing is
			// rebuilt until the control has a size. Vertical mode puts the high color at the top
			// and the low color at the bottom.
			if (Width > 0 && Height > 0) {
				if (ActiveGradient != null) {
					ActiveGradient.Dispose();
				}
				ActiveGradient = new LinearGradientBrush(DisplayRectangle, ActiveGradientHighValue, ActiveGradientLowValue, LinearGradientMode.Vertical);

				if (InactiveGradient != null) {
					InactiveGradient.Dispose();
				}
				InactiveGradient = new LinearGradientBrush(DisplayRectangle, InactiveGradientHighValue, InactiveGradientLowValue, LinearGradientMode.Vertical);
			}
		}

		public void DisposeBrushes() {
			// Each brush is checked for null, since the gradients stay null while the control has
			// had no size.
			if (ActiveGradient != null) ActiveGradient.Dispose();
			if (InactiveGradient != null) InactiveGradient.Dispose();
			if (ActiveTextBrush != null) ActiveTextBrush.Dispose();
			if (InactiveTextBrush != null) InactiveTextBrush.Dispose();
		}

		protected override void Dispose(bool disposing) {
			// Components, the tooltip and the string format are released only on explicit
			// disposal, not when called from a finalizer.
			if (disposing && Components != null) {
				Components.Dispose();
			}
			if (disposing) {
				DisposeBrushes();
				Tips.Dispose();
				CaptionStringFormat.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			SuspendLayout();

			AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "PaneCaption";
			Size = new System.Drawing.Size(201, 36);

			ResumeLayout(false);
		}
		public System.ComponentModel.IContainer Components = null;
	}
}
