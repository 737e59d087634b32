/*
 * Button with a drop-down split part drawn as a small arrow: BuildImages paints one arrow image
 * per state (normal, hover, clicked, disabled, focused) into an ImageList, and the mouse, focus
 * and enabled handlers switch the button's ImageKey among them. The split part is the rectangle of
 * the Normal image as placed by ImageAlign, with its size optionally replaced by SplitWidth and
 * SplitHeight. A press inside that part, or any press when AlwaysShowDropDown is set, opens the
 * ContextMenuStrip under the button, while clicks outside it raise ButtonClicked unless
 * AlwaysShowDropDown is set. Images only show once OnCreateControl has built the list and attached
 * it as ImageList when none was set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalvifen
{
	public class SplitButton : Button
	{
		public bool RaiseDoubleClickValue=false;
		public bool AlwaysDropDownValue=false;
		public bool AlwaysHoverValue=false;

		/// <summary>
		/// Manual split size, used by BuildImages and IsPointInsideArea only when
		/// CalculateSplitRectValue is false; in BuildImages a value of zero or less falls back to
		/// the computed size.
		/// </summary>
		public int SplitHeightValue=0;
		public int SplitWidthValue=0;
		/// <summary>
		/// State image keys; BuildImages replaces any null or empty one with a default name before
		/// drawing.
		/// </summary>
		public string NormalKeyValue;
		public string HoverKeyValue;
		public string ClickedKeyValue;
		public string DisabledKeyValue;
		public string FocusedKeyValue;

		/// <summary>
		/// Arrow images from BuildImages; created on the first build if null and given to the
		/// button's ImageList in OnCreateControl only when that is still null.
		/// </summary>
		public ImageList SplitImages = null;
		/// <summary>
		/// Backing delegates for ButtonClicked and ButtonDoubleClicked, invoked directly by OnClick
		/// and OnDoubleClick.
		/// </summary>
		public EventHandler ClickHandler;
		public EventHandler DoubleClickHandler;

		/// <summary>
		/// When true, the split size comes from a fixed 18-pixel width and the control height
		/// instead of SplitWidth and SplitHeight.
		/// </summary>
		public bool CalculateSplitRectValue = true;
		public bool FillSplitHeightValue = true;

		public SplitButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Raised from OnClick after the base Click event, only for clicks outside the split area
		/// while AlwaysShowDropDown is off.
		/// </summary>
		[Category("Action"),Browsable(true),Description("Occurs when the button part of the SplitButton is clicked.")]
		public event EventHandler ButtonClicked
		{
			add
			{
				ClickHandler += value;
			}

			remove
			{
				ClickHandler -= value;
			}
		}

		/// <summary>
		/// Raised only when RaiseDoubleClick is set, for double clicks outside the split area while
		/// AlwaysShowDropDown is off.
		/// </summary>
		[Category("Action"),Browsable(true),Description("Occurs when the button part of the SplitButton is clicked.")]
		public event EventHandler ButtonDoubleClicked
		{
			add
			{
				DoubleClickHandler += value;
			}

			remove
			{
				DoubleClickHandler -= value;
			}
		}


		/// <summary>
		/// When false, OnDoubleClick skips the base call too, so neither DoubleClick nor
		/// ButtonDoubleClicked fires.
		/// </summary>
		[Category("Behavior"),DefaultValue(false),Description("Indicates whether the double click event is raised on the SplitButton")]
		public bool RaiseDoubleClick
		{
			get
			{
				return RaiseDoubleClickValue;
			}

			set
			{
				RaiseDoubleClickValue=value;
			}
		}

		/// <summary>
		/// When set, every press shows the clicked image and opens the menu, and OnClick never
		/// raises ButtonClicked.
		/// </summary>
		[Category("Split Button"),DefaultValue(false),Description("Indicates whether the SplitButton always shows the drop down menu even if the button part of the SplitButton is clicked.")]
		public bool AlwaysShowDropDown
		{
			get
			{
				return AlwaysDropDownValue;
			}

			set
			{
				AlwaysDropDownValue=value;
			}
		}

		/// <summary>
		/// When set, mouse moves and releases anywhere on the enabled button show the hover image.
		/// </summary>
		[Category("Split Button"),DefaultValue(false),Description("Indicates whether the SplitButton always shows the Hover image status in the split part even if the button part of the SplitButton is hovered.")]
		public bool AlwaysShowHoverImage
		{
			get
			{
				return AlwaysHoverValue;
			}

			set
			{
				AlwaysHoverValue=value;
			}
		}

		[Category("Split Button"),DefaultValue(true),Description("Indicates whether the split rectange must be calculated (basing on Split image size)")]
		public bool CalculateSplitRect
		{
			get
			{
				return CalculateSplitRectValue;
			}

			set
			{
				bool rectCalcRepaint=CalculateSplitRectValue;

				CalculateSplitRectValue=value;

				// Rebuilds only on an actual change and only when both manual sizes are positive;
				// otherwise the old images stay until the next forced build.
				if(rectCalcRepaint!=CalculateSplitRectValue)
				{
					if(SplitWidthValue>0 && SplitHeightValue>0)
					{
						BuildImages(true);
					}
				}
			}
		}

		[Category("Split Button"),DefaultValue(true),Description("Indicates whether the split height must be filled to the button height even if the split image height is lower.")]
		public bool FillSplitHeight
		{
			get
			{
				return FillSplitHeightValue;
			}

			set
			{
				FillSplitHeightValue=value;
			}
		}

		[Category("Split Button"),DefaultValue(0),Description("The split height (ignored if CalculateSplitRect is setted to true).")]
		public int SplitHeight
		{
			get
			{
				return SplitHeightValue;
			}

			set
			{
				SplitHeightValue=value;

				// A manual size matters only when calculation is off, and a rebuild needs both
				// sizes positive, so setting width 20 and then height 30 from zero rebuilds once,
				// after the height.
				if(!CalculateSplitRectValue)
				{
					if(SplitWidthValue>0 && SplitHeightValue>0)
					{
						BuildImages(true);
					}
				}
			}
		}

		[Category("Split Button"),DefaultValue(0),Description("The split width (ignored if CalculateSplitRect is setted to true).")]
		public int SplitWidth
		{
			get
			{
				return SplitWidthValue;
			}

			set
			{
				SplitWidthValue=value;

				// Same rebuild rule as SplitHeight.
				if(!CalculateSplitRectValue)
				{
					if(SplitWidthValue>0 && SplitHeightValue>0)
					{
						BuildImages(true);
					}
				}
			}
		}

		/// <summary>
		/// Stored as given; changing it does not switch the shown image until a state handler
		/// applies a key, and an empty value becomes the default on the next BuildImages call.
		/// </summary>
		[Category("Split Button Images"),DefaultValue(""),Description("The Normal status image name in the ImageList."),Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),TypeConverter(typeof(ImageKeyConverter)),Localizable(true),RefreshProperties(RefreshProperties.Repaint)]
		public string NormalImageKey
		{
			get
			{
				return NormalKeyValue;
			}

			set
			{
				NormalKeyValue=value;
			}
		}

		[Category("Split Button Images"),DefaultValue(""),Description("The Hover status image name in the ImageList."),Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),TypeConverter(typeof(ImageKeyConverter)),Localizable(true),RefreshProperties(RefreshProperties.Repaint)]
		public string HoverImageKey
		{
			get
			{
				return HoverKeyValue;
			}

			set
			{
				HoverKeyValue=value;
			}
		}

		[Category("Split Button Images"),DefaultValue(""),Description("The Clicked status image name in the ImageList."),Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),TypeConverter(typeof(ImageKeyConverter)),Localizable(true),RefreshProperties(RefreshProperties.Repaint)]
		public string ClickedImageKey
		{
			get
			{
				return ClickedKeyValue;
			}

			set
			{
				ClickedKeyValue=value;
			}
		}

		[Category("Split Button Images"),DefaultValue(""),Description("The Disabled status image name in the ImageList."),Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),TypeConverter(typeof(ImageKeyConverter)),Localizable(true),RefreshProperties(RefreshProperties.Repaint)]
		public string DisabledImageKey
		{
			get
			{
				return DisabledKeyValue;
			}

			set
			{
				DisabledKeyValue=value;
			}
		}

		[Category("Split Button Images"),DefaultValue(""),Description("The Focused status image name in the ImageList."),Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),TypeConverter(typeof(ImageKeyConverter)),Localizable(true),RefreshProperties(RefreshProperties.Repaint)]
		public string FocusedImageKey
		{
			get
			{
				return FocusedKeyValue;
			}

			set
			{
				FocusedKeyValue=value;
			}
		}

		/// <summary>
		/// Builds images before attaching them so the list is filled; a user-set ImageList is kept,
		/// and the state keys are then looked up in it instead.
		/// </summary>
		protected override void OnCreateControl()
		{
			RefreshImages();

			if(this.ImageList==null) this.ImageList=SplitImages;
            //is Enabled
			if(this.Enabled) ApplyImageKey(NormalKeyValue);
			else ApplyImageKey(DisabledKeyValue);

			base.OnCreateControl();
		}

		public void RefreshImages()
		{
			BuildImages(false);
		}
				
		/// <summary>
		/// Rebuilds only when the list is empty or force is set; images are named by the keys
		/// current at build time, so a key changed later is not found until a forced rebuild.
		/// </summary>
		public void BuildImages(bool force)
		{
			if(String.IsNullOrEmpty(NormalKeyValue)) NormalKeyValue="Normal";
			if(String.IsNullOrEmpty(HoverKeyValue)) HoverKeyValue="Hover";
			if(String.IsNullOrEmpty(ClickedKeyValue)) ClickedKeyValue="Clicked";
			if(String.IsNullOrEmpty(DisabledKeyValue)) DisabledKeyValue="Disabled";
			if(String.IsNullOrEmpty(FocusedKeyValue)) FocusedKeyValue="Focused";

			if(SplitImages==null) SplitImages=new ImageList();
			if(SplitImages.Images.Count==0 || force)
			{
				if(SplitImages.Images.Count>0) SplitImages.Images.Clear();

				try
				{
					int imgSplitWidth = 0;
					int imgSplitHeight = 0;

					// Width is 18 pixels unless calculation is off and SplitWidth is positive;
					// height follows the control height or SplitHeight by the same rule.
					if(CalculateSplitRectValue || SplitWidthValue<=0) imgSplitWidth=18;
					else imgSplitWidth=SplitWidthValue;

					if(CalculateSplitRectValue || SplitHeightValue<=0) imgSplitHeight=this.Height;
					else imgSplitHeight=SplitHeightValue;

					// The image is 8 pixels shorter than that height; a height of 8 or less gives
					// a zero or negative size, which throws, and the empty catch leaves the
					// already cleared list empty.
					imgSplitHeight-=8;
					// imgSplitWidth/2 is integer division, so width 18 gives 9, which the next
					// line raises to the even 10; width 20 gives 10 unchanged.
					int rectangleOffset = (int)Math.Ceiling((decimal)(imgSplitWidth/2));
					rectangleOffset+=(rectangleOffset%2);
					// Vertical middle of the image; a control height of 23 gives an image 15 high
					// and a middle of 7.
					int middleHeight = (int)Math.Floor((decimal)(imgSplitHeight/2));

					SplitImages.ImageSize=new Size(imgSplitWidth, imgSplitHeight);

					Pen borderColor = new Pen(this.ForeColor, 1);
					SolidBrush colBrush = new SolidBrush(this.ForeColor);

					Bitmap imgNormal = new Bitmap(imgSplitWidth,imgSplitHeight);
					Graphics drawingArea = Graphics.FromImage(imgNormal);
					drawingArea.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					// Each state image starts with a shadow line at x=1 and a face-coloured line
					// at x=2 along the left edge.
					drawingArea.DrawLine(SystemPens.ButtonShadow, 1, 1, 1, imgSplitHeight-2);
					drawingArea.DrawLine(SystemPens.ButtonFace, 2, 1, 2, imgSplitHeight);

					// With offset 10 and middle 7 this triangle is (8,6), (13,6), (10,9): a
					// downward arrow in the foreground colour.
					drawingArea.FillPolygon(colBrush, new Point[] {new Point(rectangleOffset-2, middleHeight-1), new Point(rectangleOffset+3, middleHeight-1), new Point(rectangleOffset, middleHeight+2)});

					drawingArea.Dispose();

					Bitmap imgHover = new Bitmap(imgSplitWidth,imgSplitHeight);
					drawingArea = Graphics.FromImage(imgHover);
					drawingArea.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					drawingArea.DrawLine(SystemPens.ButtonShadow, 1, 1, 1, imgSplitHeight-2);
					drawingArea.DrawLine(SystemPens.ButtonFace, 2, 1, 2, imgSplitHeight);
					// Hover draws a larger arrow, one pixel wider on each side and one taller:
					// (7,5), (14,5), (10,9) for the same sizes.
					drawingArea.FillPolygon(colBrush, new Point[] {new Point(rectangleOffset-3, middleHeight-2), new Point(rectangleOffset+4, middleHeight-2), new Point(rectangleOffset, middleHeight+2)});
					drawingArea.Dispose();

					// Drawn exactly like the normal image; the focused image below is the same
					// again.
					Bitmap imgClicked = new Bitmap(imgSplitWidth,imgSplitHeight);
					drawingArea = Graphics.FromImage(imgClicked);
					drawingArea.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					drawingArea.DrawLine(SystemPens.ButtonShadow, 1, 1, 1, imgSplitHeight-2);
					drawingArea.DrawLine(SystemPens.ButtonFace, 2, 1, 2, imgSplitHeight);
					drawingArea.FillPolygon(colBrush, new Point[] {new Point(rectangleOffset-2, middleHeight-1), new Point(rectangleOffset+3, middleHeight-1), new Point(rectangleOffset, middleHeight+2)});
					drawingArea.Dispose();

					Bitmap imgDisabled = new Bitmap(imgSplitWidth,imgSplitHeight);
					drawingArea = Graphics.FromImage(imgDisabled);
					drawingArea.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					// Disabled uses GrayText for both the left line and the arrow and omits the
					// face-coloured second line.
					drawingArea.DrawLine(SystemPens.GrayText, 1, 1, 1, imgSplitHeight-2);
					
					drawingArea.FillPolygon(new SolidBrush(SystemColors.GrayText), new Point[] {new Point(rectangleOffset-2, middleHeight-1), new Point(rectangleOffset+3, middleHeight-1), new Point(rectangleOffset, middleHeight+2)});
					drawingArea.Dispose();

					Bitmap imgFocus = new Bitmap(imgSplitWidth,imgSplitHeight);
					drawingArea = Graphics.FromImage(imgFocus);
					drawingArea.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					drawingArea.DrawLine(SystemPens.ButtonShadow, 1, 1, 1, imgSplitHeight-2);
					drawingArea.DrawLine(SystemPens.ButtonFace, 2, 1, 2, imgSplitHeight);
					drawingArea.FillPolygon(colBrush, new Point[] {new Point(rectangleOffset-2, middleHeight-1), new Point(rectangleOffset+3, middleHeight-1), new Point(rectangleOffset, middleHeight+2)});
					drawingArea.Dispose();

					borderColor.Dispose();
					colBrush.Dispose();

					// All five images are added only after every drawing step succeeds, so an
					// exception while drawing adds none of them.
					SplitImages.Images.Add(NormalKeyValue, imgNormal);
					SplitImages.Images.Add(HoverKeyValue, imgHover);
					SplitImages.Images.Add(ClickedKeyValue, imgClicked);
					SplitImages.Images.Add(DisabledKeyValue, imgDisabled);
					SplitImages.Images.Add(FocusedKeyValue, imgFocus);

				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Shows hover over the split area, or anywhere when either Always flag is set, and normal
		/// elsewhere; a disabled button keeps its image.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			if((AlwaysDropDownValue || AlwaysHoverValue) || IsMouseOverButton())
			{
				if(this.Enabled) ApplyImageKey(HoverKeyValue);
			}
			else
			{
				if(this.Enabled) ApplyImageKey(NormalKeyValue);
			}

			base.OnMouseMove(mevent);
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			if(this.Enabled) ApplyImageKey(NormalKeyValue);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// While enabled, a press inside the split area, or any press with AlwaysShowDropDown,
			// shows the clicked image and opens a non-empty ContextMenuStrip at the button's
			// bottom-left corner before the base handler runs.
			if(AlwaysDropDownValue || IsPointClickable(mevent.Location))
			{
				if(this.Enabled)
				{
					ApplyImageKey(ClickedKeyValue);

					if(ContextMenuStrip!=null && ContextMenuStrip.Items.Count>0) ContextMenuStrip.Show(this,new Point(0,this.Height));
				}
			}
			else
			{
				if(this.Enabled)
				{
					ApplyImageKey(NormalKeyValue);
				}
			}

			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// On release, returns to hover while the pointer is inside the split area or either
			// Always flag is set, else to normal.
			if((AlwaysDropDownValue || AlwaysHoverValue) || IsPointClickable(mevent.Location))
			{
				if(this.Enabled)
				{
					ApplyImageKey(HoverKeyValue);
				}
			}
			else
			{
				if(this.Enabled)
				{
					ApplyImageKey(NormalKeyValue);
				}
			}

			base.OnMouseUp(mevent);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// Re-enabling picks hover or normal from the cursor's position at that moment rather
			// than from the last mouse event.
			if(!this.Enabled) ApplyImageKey(DisabledKeyValue);
			else
			{
				if(IsMouseOverButton()) ApplyImageKey(HoverKeyValue);
				else ApplyImageKey(NormalKeyValue);
			}
							
			base.OnEnabledChanged(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Focus shows the focused image; losing focus falls back to normal even if the pointer
			// is over the split area.
			if(this.Enabled) ApplyImageKey(FocusedKeyValue);

			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if(this.Enabled) ApplyImageKey(NormalKeyValue);

			base.OnLostFocus(e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Base Click fires for every click; ButtonClicked follows only when the cursor, read
			// at the time of the call, is outside the split area.
			base.OnClick(e);

			if(!IsMouseOverButton() && !AlwaysDropDownValue)
			{
				if(ClickHandler!=null) ClickHandler(this, e);
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			// Uses the same cursor test as OnClick, but only after RaiseDoubleClick allows the
			// base handler to run.
			if(RaiseDoubleClickValue)
			{
				base.OnDoubleClick(e);

				if(!IsMouseOverButton() && !AlwaysDropDownValue)
				{
					if(DoubleClickHandler!=null) DoubleClickHandler(this, e);
				}
			}
		}

		public void ApplyImageKey(string key)
		{
			// Keys missing from the current ImageList are ignored, leaving the previous image
			// shown.
			if(key!=null && this.ImageList!=null && ImageList.Images.ContainsKey(key)) this.ImageKey=key;
		}

		public bool IsMouseOverButton()
		{
			// Tests the current cursor, converted to client coordinates, against the split area
			// rather than the whole button.
			return IsPointInsideArea(this.PointToClient(Control.MousePosition));
		}

		public bool IsPointClickable(Point cursor)
		{
			return IsPointInsideArea(cursor);
		}

		public bool IsPointInsideArea(Point cursor)
		{
			// Starts from the Normal image's placement; with calculation off only the size is
			// replaced, keeping the computed corner, and with no Normal image the corner is (0,0).
			Rectangle area=GetImageRectangle(NormalKeyValue);

			if(!CalculateSplitRectValue)
			{
				area.Width=SplitWidthValue;
				area.Height=SplitHeightValue;
			}

			return area.Contains(cursor);
		}
			
		/// <summary>
		/// img_y holds the width and img_x the height, each one more than the image and capped at
		/// the control width; centred positions round up on an odd leftover, then x and y move back
		/// one pixel when positive. Example: a 100 by 23 button with an 18 by 15 image and
		/// MiddleRight gives x 81, y 4, height filled to 23, returning (80, 3, 19, 23).
		/// </summary>
		public Rectangle GetImageRectangle(string ek)
		{
			Image eim=GetImage(ek);
	
			if (eim!=null)
			{
				int x=0;
				int y = 0;
				int img_y=eim.Width+1;
				int img_x = eim.Height + 1;
				if (img_y > this.Width) img_y = this.Width;
				if (img_x > this.Width) img_x = this.Width;
				
				switch (ImageAlign)
				{
					case ContentAlignment.TopLeft :		x=0; y=0; break;
					case ContentAlignment.TopCenter :	x=(this.Width-img_y)/2; y=0;if((this.Width-img_y) % 2>0)x++;break;
					case ContentAlignment.TopRight :	x=(this.Width-img_y); y=0;break;
					case ContentAlignment.MiddleLeft :	x=0; y=(this.Height-img_x)/2; if((this.Height-img_x) % 2>0)y++;break;
					case ContentAlignment.MiddleCenter:	x=(this.Width-img_y)/2;  y=(this.Height-img_x)/2;if((this.Width-img_y) % 2 >0)x++; if((this.Height-img_x) % 2 >0)y++;break;
					case ContentAlignment.MiddleRight:	x=(this.Width-img_y);    y=(this.Height-img_x)/2; if((this.Height-img_x) % 2 >0) y++;break;
					case ContentAlignment.BottomLeft:	x=0;  y=(this.Height-img_x); if((this.Height-img_x) % 2 >0) y++;break;
					case ContentAlignment.BottomCenter:	x=(this.Width-img_y)/2; y=(this.Height-img_x); if((this.Width-img_y) %2>0)x++;break;
					case ContentAlignment.BottomRight:	x=(this.Width-img_y); y=(this.Height-img_x);break;
				}
				// Stretches the height to the full control but keeps the y computed for the image.
				if (FillSplitHeightValue && (img_x < this.Height)) 
				{
					img_x=this.Height;
				}

				if(x>0) x--;
				if(y>0) y--;

				return new Rectangle(x, y, img_y, img_x);

			}
			else return Rectangle.Empty;
		}

		public Image GetImage(string ik)
		{
			// Reads the button's current ImageList, which may differ from SplitImages; returns
			// null when the list or the key is missing.
			if(this.ImageList!=null && ImageList.Images.ContainsKey(ik))
			{
				return ImageList.Images[ik];
			}
			else return null;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the container created in InitializeComponent only when disposing
			// explicitly.
			if(disposing && (Components != null))
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
        public System.ComponentModel.IContainer Components = null;
		public void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
        }
	}
}
