/*
 * A horizontal split container holding a top and a bottom collapsible panel, where a collapsed
 * pane shrinks to its header. Collapse handlers move the splitter to header size, save the old
 * position unless the other pane is collapsed instead, and fix the splitter. Expand handlers
 * restore the saved position when the other pane is collapsed. While the splitter is fixed,
 * OnSizeChanged reapplies the header-only size after each resize.
 */
using System;
using System.Windows.Forms;
using PanelState = Zalvifen.ExpandState;

namespace Zalvifen
{
    public class ResizableSplitter : GripperSplitContainer
    {

        // Constants ////////////////////////////////////////////////////
        public const int PanelMinPadding = 4;

        // Data Members /////////////////////////////////////////////////
        // The Controls in the Panels
        public CollapsiblePanel TopContent = null;
        public CollapsiblePanel BottomContent = null;
        /// <summary>
        /// Splitter position saved when a pane collapses and restored when one expands; it is 0
        /// until the first save.
        /// </summary>
        public int SavedSplitterDistance = 0;
        // Constructor //////////////////////////////////////////////////
        public ResizableSplitter()
            : base()
        {
            // Layout is built in the constructor, so both panels exist before any handler can run.
            InitializeLayout();

        }

        public void InitializeLayout()
        {
            // Padding of 4 on each side; the header-size formulas below add it twice.
            Padding pd = new Padding();
            pd.All = PanelMinPadding;
            Panel1.Padding = pd;
            Panel2.Padding = pd; ;

            // The top pane is a HiddenViewsControl, while the bottom pane is a plain
            // CollapsiblePanel.
            TopContent = new HiddenViewsControl();
            BottomContent = new CollapsiblePanel();

            // Layout is suspended while children are added and resumed at the end, so the layout
            // runs once.
            this.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            // 
            // this
            // 
            this.Orientation = Orientation.Horizontal;
            this.SplitterWidth = PanelMinPadding;
            this.ResizeRedraw = true;
            this.DoubleBuffered = true;
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.TopContent);
            this.TopContent.Dock = DockStyle.Fill;
            // The top panel's Collapsed event runs OnTopViewExpanded and its Expanded event runs
            // OnTopViewCollapsed; the bottom panel is wired the same way.
            TopContent.Collapsed += new EventHandler(OnTopViewExpanded);
            TopContent.Expanded += new EventHandler(OnTopViewCollapsed);
            // 
            // Panel2
            // 
            this.Panel2.Controls.Add(this.BottomContent);
            this.BottomContent.Dock = DockStyle.Fill;
            BottomContent.Collapsed += new EventHandler(OnBottomViewExpanded);
            BottomContent.Expanded += new EventHandler(OnBottomViewCollapsed);

            // A pane can never shrink below its header height.
            Panel1MinSize = TopContent.HeaderHeight;
            Panel2MinSize = BottomContent.HeaderHeight;

            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.Panel2.ResumeLayout(false);
            this.Panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		//---------------------------------------------------------------------
		// split container properties -----------------------------------------
		public CollapsiblePanel TopView{ get {return TopContent;} }
		public CollapsiblePanel BottomView{ get { return BottomContent;} }

        public int SavedSplitterPosition
        {
            get { return SavedSplitterDistance; }
            set { SavedSplitterDistance = value; }
        }
        public override bool IsCollapsible
        {
            get { return false; }
        }
        public override bool IsExpandable
        {
            get {return false; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Fix the panels: a collapsed pane (the splitter is fixed then) keeps its header size.
            if ( IsSplitterFixed )
            {
                // If Top Control is expanded adjust the size before resizing the form.
                if ( TopView.CurrentState == PanelState.Expanded )
                {
                    // With header 20 and padding 4 this gives 28, which exceeds Panel1MinSize (20)
                    // whenever the padding is positive.
                    int newTopSize = TopView.HeaderHeight + ( Panel1.Padding.All * 2 );
                    if ( ( newTopSize > Panel1MinSize ) && ( Height > Panel1MinSize + Panel2MinSize ) ) SplitterDistance = newTopSize;
                }
                else
                {
                    // Adjust the size of the bottom panel.
                    int newControlSize = Bounds.Height - BottomView.HeaderHeight -
                                         ( ( Panel2.Padding.All * 2 ) + SplitterWidth );
                    // With height 300, header 20, padding 4 and splitter 4 the value is 300 - 20 -
                    // 12 = 268; smaller results are raised to Panel2MinSize.
                    newControlSize = ( newControlSize < Panel2MinSize ) ? Panel2MinSize : newControlSize;

                    // The strict test means a value clamped up to Panel2MinSize is never applied.
                    if ( ( newControlSize > Panel2MinSize ) && ( Height > Panel1MinSize + Panel2MinSize ) ) SplitterDistance = newControlSize;
                }
            }

            // Call parent method
            base.OnSizeChanged( e );
            // Forces a repaint after the resize.
            this.Invalidate();
        }
            

        #region Event Handlers
        public void OnTopViewCollapsed( Object o, EventArgs e )
        {
            // Position captured before the move so it can be saved for a later restore.
            int newHeight = SplitterDistance;

            // Set the window size to minimize just the top control.
            SplitterDistance = TopView.HeaderHeight + ( Panel1.Padding.All * 2 );

            // Minimize the Bottom Control if its maximized.
            if ( BottomView.CurrentState == PanelState.Expanded )
            {
                // If the bottom pane is expanded it is collapsed instead, and the position is not
                // saved.
                BottomView.Collapse();
            }
            else
            {
                SavedSplitterPosition = newHeight;
            }

            // Set Focus to the bottom control
            BottomView.Content.Focus();
            // Fixing the splitter makes OnSizeChanged keep the header-only size on later resizes.
            IsSplitterFixed = true;
        }

        public void OnTopViewExpanded( Object o, EventArgs e )
        {
            // Restore bottom control to maximized size.
            if ( BottomView.CurrentState == PanelState.Collapsed ) 
                SplitterDistance = SavedSplitterPosition;                    
            // The splitter stays fixed only while the bottom pane is expanded.
            IsSplitterFixed = ( BottomView.CurrentState == PanelState.Expanded );

            // Set Focus to the top control
            TopView.Content.Focus();
        }

        //---------------------------------------------------------------------
        // OnBottomViewCollapsed ----------------------------------------------
        public void OnBottomViewCollapsed( Object o, EventArgs e )
        {
            // With height 300, padding 4, header 20 and splitter 4, the splitter moves to 300 - 8
            // - 20 - 4 = 268.
            int newHeight = SplitterDistance;

            // Set the window size to minimize just the bottom control.
            SplitterDistance = this.Height - (Panel2.Padding.All * 2) - BottomView.HeaderHeight - SplitterWidth;

            // Minimize the Top Control if its maximized.
            if ( TopView.CurrentState == PanelState.Expanded )
            {
                TopView.Collapse();
            }
            else
            {
                SavedSplitterPosition = newHeight;
            }
                        
            IsSplitterFixed = true;

            // Set Focus to the top control
            TopView.Content.Focus();
        }

        public void OnBottomViewExpanded( Object o, EventArgs e )
        {
            // Restore top control to maximized size.
            if ( TopView.CurrentState == PanelState.Collapsed ) SplitterDistance = SavedSplitterPosition;                   
            // The splitter stays fixed only while the top pane is expanded.
            IsSplitterFixed = ( TopView.CurrentState == PanelState.Expanded );

            // Set Focus to the bottom control
            BottomView.Content.Focus();
        }
        #endregion


    }
}
