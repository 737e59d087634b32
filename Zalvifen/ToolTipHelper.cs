using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
	/// <summary>
	/// Item with a drawing rectangle that shows a tool tip while the mouse is over it.
	/// </summary>
	public class ToolTipHelper
	{
		/// <summary>
		/// not localized tool tip text, which is set by the package writer.
		/// </summary>
		public string TipText = String.Empty;
		
		/// <summary>
		/// Drawing rectangle of the item
		/// </summary>
		public Rectangle HitRect;
		
		/// <summary>
		/// container item
		/// </summary>
		public Control Container = null;

		/// <summary>
		/// Tool tip shown for the item
		/// </summary>
		public ToolTip ToolTipHost = null;
		
		/// <summary>
		/// Exposed through Inset; not used by the hover or paint code here.
		/// </summary>
		public int InsetAmount = 1;

		/// <summary>
		/// Mouse Tracking State
		/// </summary>
		public Direction CurrentState = Direction.Forward;
		
		/// <summary>
		/// Exposed through Priority; not used in this class.
		/// </summary>
		public int PriorityValue = 2 ;
		
		public ToolTipHelper( Control container, ToolTip toolTip )
		{
			Container = container;
			ToolTipHost = toolTip;
		}

		public int Inset
		{
			get
			{
				return InsetAmount;
			}
			set
			{
				InsetAmount = value;
			}
		}
		
		/// <summary>
		/// Get/set tool tip text
		/// </summary>
		public string Tip 
		{
			get 
			{
				return TipText;
			}
			set 
			{
				TipText = value;
			}
		}
		
		/// <summary>
		/// Gets/sets the mouse state
		/// </summary>
		public Direction State 
		{
			get 
			{
				return CurrentState;
			}
			set 
			{
				CurrentState = value;
			}
		}
		
		public int Priority
		{
			get
			{
				return PriorityValue;
			}
			set
			{
				PriorityValue = value;
			}
		}

		/// <summary>
		/// Get/set drawing rectangle
		/// </summary>
		public Rectangle HitArea
		{
			get
			{
				return HitRect;
			}
			set
			{
				HitRect = value;
			}
		}

		/// <summary>
		/// Handles mouse tracking events
		/// </summary>
		/// <param name="e">System.Windows.Forms.MouseEventArgs</param>
		public virtual void UpdateHover( MouseEventArgs e )
		{
			// Direction.Backward marks "mouse inside" and Forward marks "mouse outside". Work
			// happens only when the state changes, so moving within one area does not repeat it.
			if ( HitRect.Contains( e.Location ) ) //mouse is over an item
			{
				if ( State != Direction.Backward )
				{
					State = Direction.Backward;
					if ( ToolTipHost != null )
					{
						ToolTipHost.Active = true;
						// The tip is attached to the whole container, so the shown text is this
						// item's text only while this item is active.
						ToolTipHost.SetToolTip( Container, TipText );
					}
					Rectangle r = HitRect;
					// The repainted area is enlarged by 1 pixel on each side so the edges around
					// the item are redrawn.
					r.Inflate( 1, 1 );
					// Container must not be null, even though ToolTipHost may be.
					Container.Invalidate( r );
				}
			}
			else //mouse is out of the item
			{
				if ( State == Direction.Backward )
				{
					if ( ToolTipHost != null )
						ToolTipHost.Active = false;
					State = Direction.Forward;
					Rectangle r = HitRect;
					r.Inflate( 1, 1 );
					Container.Invalidate( r );
				}
			}
		}

		/// <summary>
		/// overrideable Paint.
		/// the function can be overriden in order to draw check sign or other indicators.
		/// </summary>
		/// <param name="g">Graphics</param>
		public virtual void Paint( Graphics g )
		{
		}

		/// <summary>
		/// Draws the border of the item; draws nothing by default.
		/// </summary>
		/// <param name="g">Graphics</param>
		public void DrawBorder( Graphics g )
		{
		}
	}//cls ToolTipHelper
}//nmsp Zalvifen
