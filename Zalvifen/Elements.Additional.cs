/*
 * Lays out form cells in a fixed two-column grid below a section header, turning each cell's row,
 * column and spans into pixel rectangles inside the section's panel. The geometry from
 * GetCellBounds drives hit-testing in GetCellAt, outline painting in PaintCells and the section
 * height in ComputeHeight. Empty grid slots are found with IsAreaFree and are represented by the
 * shared NullCell. The remaining overrides pass each call (query set-up, panel creation and
 * update, layout, binding, visibility) on to every cell in Cells.
 */
namespace Zalvifen {
    public class GridLayoutPanel : ReportSection {
        public RangeCriterion NullCell = null; //for mouse detection
        public GridLayoutPanel(System.Guid id, MetadataStore cache) : base(id, cache) {
            // The cast requires FormCell.Create to return a RangeCriterion for the "null" type,
            // otherwise the constructor throws InvalidCastException.
            NullCell = (RangeCriterion) FormCell.Create(System.Guid.Empty,"null",cache);
        }

        public int ColumnCount { //columns per row
		  // Fixed at two, which matches GetCellBounds splitting the panel width into two cells.
		  get { return 2; }
        }

        /// <summary>
        /// The grid height is the largest Row + RowSpan over all cells, and 0 with no cells; for
        /// example, a cell at row 0 spanning 2 and one at row 3 spanning 1 give 4 rows.
        /// </summary>
        public int RowCount { //num of rows
		  get {
            int n = 0;
            foreach (FormCell c in Cells) {
                int end = c.Row + c.RowSpan;
                n = (end > n) ? end : n;
            }
            return n;
		  }
        }

        /// <summary>
        /// Takes screen coordinates and converts them to panel client space; real cells are tested
        /// first, and only then the free slots.
        /// </summary>
        public FormCell GetCellAt(IRootProvider root, int x, int y) {
            System.Windows.Forms.Panel panel = GetPanel(root);
            System.Drawing.Point p = panel.PointToClient(new System.Drawing.Point(x, y));
            foreach (FormCell c in Cells) {
                System.Drawing.Rectangle r = GetCellBounds(c.Row,c.Col,c.RowSpan,c.ColSpan,panel);
                if (r.Contains(p)) {
                    return c;
                }
            }
            for (int i = 0; i < RowCount; i++) {
                for (int j = 0; j < ColumnCount; j++) {
                    if (IsAreaFree(i,j)) {
                        System.Drawing.Rectangle r = GetCellBounds(i,j,1,1,panel);
                        if (r.Contains(p)) {
                            // Every miss on a real cell reuses the single NullCell, recording the
                            // free slot's column and row through its bounds, so each hit
                            // overwrites the previous one and callers should not hold on to the
                            // result.
                            NullCell.SetLowerBound(j);
                            NullCell.SetUpperBound(i);
                            return NullCell;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rows start below the base section's height plus padding. Example: width 400, Padding 10,
        /// Margin 20 gives cellWidth (400-20-20)/2 = 180, column 1 starts at 10+200 = 210, and any
        /// colSpan other than 1 is drawn full width, 380. The rectangle is raised by MediumMargin
        /// and shortened by twice that.
        /// </summary>
        public System.Drawing.Rectangle GetCellBounds(int row,int col,int rowSpan,int colSpan, System.Windows.Forms.Panel panel) {
            int firstTop = base.ComputeHeight(0) + Theme.Padding;
            int cellWidth = (panel.Width - 2 * Theme.Padding - Theme.Margin) / 2;
            int top = firstTop + row * (Theme.RowHeight + Theme.SmallGap);
            int left = Theme.Padding + col * (cellWidth + Theme.Margin);
            int width = (colSpan == 1) ? cellWidth : (2 * cellWidth + Theme.Margin);
            int height = rowSpan * (Theme.RowHeight + Theme.SmallGap);
            System.Drawing.Rectangle res = new System.Drawing.Rectangle(left,top - Theme.MediumMargin,width,height - 2 * Theme.MediumMargin);
            return res;
        }

        public bool IsAreaFree(int row,int col) {
            foreach (FormCell n in Cells) {
                // Spans are half-open: a cell at Row 1 with RowSpan 2 covers rows 1 and 2 but not
                // 3.
                if (row >= n.Row && row < n.Row + n.RowSpan && col >= n.Col && col < n.Col + n.ColSpan) {
                    return false;
                }
            }
            return true;
        }

        public void DrawCellOutline(System.Drawing.Graphics g, System.Windows.Forms.Panel panel,int row,int col,int rowSpan,int colSpan,bool selected) {
            // Yellow marks the selected cell and sky blue the others; the pen is disposed after
            // the single rectangle is drawn.
            System.Drawing.Pen bp= new System.Drawing.Pen(selected ? System.Drawing.Color.Yellow : System.Drawing.Color.SkyBlue,Theme.Unit);
            bp.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            g.DrawRectangle(bp, GetCellBounds(row,col,rowSpan,colSpan,panel));
            bp.Dispose();
        }

        public void PaintCells(System.Drawing.Graphics g, System.Windows.Forms.Panel panel, FormCell selected) {
            foreach (FormCell n in Cells) {
                DrawCellOutline(g, panel, n.Row, n.Col, n.RowSpan, n.ColSpan, selected != null && selected.Id == n.Id);	   
            }

            for (int i = 0; i < RowCount; i++) {
                for (int j = 0; j < ColumnCount; j++) {
                    if (IsAreaFree(i,j)) {
                        // A free slot is highlighted only when the selection is a RangeCriterion,
                        // such as the NullCell returned by GetCellAt, and its Row and Col match
                        // the slot.
                        bool isSelected = (selected as RangeCriterion != null) && selected.Row == i && selected.Col == j;	   
                        DrawCellOutline(g, panel, i,j,1,1,isSelected);
                    }
                }
            }
        }

        /// <summary>
        /// Lets every cell add what it needs to the query plan through Accept.
        /// </summary>
        public override void ConfigureQuery(QueryPlan plan) {
            foreach (FormCell n in Cells) {
                n.Accept(plan);
            }
        }

        public override void CreatePanels(FormControl control) {
            base.CreatePanels(control);
            System.Windows.Forms.Panel panel = GetPanel(control);
            panel.SuspendLayout();
            foreach (FormCell n in Cells)
            {
                n.Render(control);
            }
            panel.ResumeLayout(false);
        }

        public override void UpdatePanels(FormDesignControl control) {
            base.UpdatePanels(control);
            System.Windows.Forms.Panel panel = GetPanel(control);
            panel.SuspendLayout();
            foreach (FormCell n in Cells)
            {
                // After each cell rebuilds its controls, the panel is scanned for controls that
                // are neither the section's label and line nor any cell's label or control; these
                // are gathered first and removed in a separate pass after the scan.
                n.BuildInPanel(control);
            }
            System.Windows.Forms.Label label = GetLabel(control);
            System.Windows.Forms.Label line = GetLine(control);
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            foreach (System.Windows.Forms.Control c in panel.Controls) {
                if (!label.Equals(c) && !line.Equals(c)) {
                    bool del = true;
                    foreach (FormCell cell in Cells) {
                        if (cell.GetLabel(control).Equals(c) || cell.GetControl(control).Equals(c)) {
                            del = false;
                            break;
                        }	 
                    }
                    if (del) {
                        al.Add(c);
                    }
                }
            }
            foreach (System.Windows.Forms.Control c in al) {
                panel.Controls.Remove(c);
            }
            panel.ResumeLayout(false);
        }

        public override int ComputeHeight(int offset) {
            int res = base.ComputeHeight(offset);
            int rows = RowCount;
            // Example: base height plus 3 rows with RowHeight 20 and SmallGap 4 adds 72, then
            // Padding 10 more.
            res = res + rows * (Theme.RowHeight + Theme.SmallGap) + Theme.Padding;
            return res;
        }

        public override void LayoutPanel(IRootProvider root, int left, int top,int width,int offset, ref int height) {
            System.Windows.Forms.Panel panel = GetPanel(root);
            panel.SuspendLayout();
            base.LayoutPanel(root,left,top,width,offset, ref height);
            // Starts at the same first-row offset as GetCellBounds; each cell advances y through
            // the ref as it lays itself out.
            int y = base.ComputeHeight(0) + Theme.Padding;
            foreach (FormCell it in Cells) {
                it.LayoutIn(root, ref y);
            }
            panel.ResumeLayout(false);
            // The height is replaced with ComputeHeight(offset), whatever value the base layout
            // left in it.
            height = ComputeHeight(offset);
        }

        public override void OnBind(FormControl control, DomainObject obj) {
            foreach (FormCell cell in Cells) {
                // Binding pushes the object into each cell with Apply, and unbinding runs each
                // cell's Validate against it.
                cell.Apply(control, obj);
            }
        }

        public override void OnUnbind(FormControl control, DomainObject obj) {
            foreach (FormCell cell in Cells) {
                cell.Validate(control, obj);
            }
        }

        public override bool ShouldShow(FormControl control) {
            foreach (FormCell cell in Cells) {
                // Returns true as soon as any cell is shown; a section with no cells gives
                // false.
                if (cell.IsShown(control))
                    return true;
            }
            return false;
        }
    }
}
