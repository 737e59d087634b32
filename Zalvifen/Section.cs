/*
 * Holds one layout section of a form. ReadXml fills its label, order, edit mask, form id and list
 * of ReportSection cells from XML, taking the form and cell list from the MetadataStore.
 * BuildControls or RefreshControls then creates or reuses a TabPage holding a filling Panel,
 * stores both against this section under TabPageKey and PanelKey, and lets each cell add its
 * panels; LayoutControls and HitTest need those controls in place. Cells sit on a grid of numbered
 * rows and two columns, which IsCellFree, HitTest and DrawGrid walk to find and draw empty slots.
 * Equality and hashing use only the Guid given to the constructor.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

namespace Zalvifen
{
    public class Section
    {
        /// <summary>
        /// Keys under which BuildControls and RefreshControls store this section's TabPage and
        /// Panel, and under which GetTabPage and GetPanel read them back; the two values differ so
        /// each control gets its own slot.
        /// </summary>
        public const int TabPageKey = 0x64;
        public const int PanelKey = 0x65;

        /// <summary>
        /// Filled by ReadXml from the label element, null when that element is empty; Title and
        /// ToString return it.
        /// </summary>
        public string label = null;
        /// <summary>
        /// Sort order from the order element, 0 when empty; exposed through Order.
        /// </summary>
        public int orderIndex = 0;
        /// <summary>
        /// Read from the editmask element as an integer, 0 when empty.
        /// </summary>
        public int EditMask = 0;
        /// <summary>
        /// Form id from the form element's id attribute, Guid.Empty when ToGuidOrDefault falls
        /// back; an empty id makes Element return null.
        /// </summary>
        public Guid SectionId = Guid.Empty;
        /// <summary>
        /// The section's cells, fetched from the cache when ReadXml meets a sections element; every
        /// loop over Items needs it set first.
        /// </summary>
        public ChildEntityBase itemList = null;
        /// <summary>
        /// Identity set by the constructor; ==, !=, Equals and GetHashCode compare only this, so
        /// two sections with the same Guid are equal whatever their labels.
        /// </summary>
        public Guid guid = Guid.Empty;

        // Transient
        public MetadataStore cache = null;
        /// <summary>
        /// Single free-slot cell that HitTest repositions and returns, created lazily by
        /// Placeholder.
        /// </summary>
        public SizedEntity placeholder = null;
        /// <summary>
        /// Control last passed to BuildControls or RefreshControls; GetItemBounds finds cell panels
        /// through it, so HitTest and DrawGrid need it set first.
        /// </summary>
        public IRootProvider host = null;

        /// <summary>
        /// Keeps the Guid used for equality and the MetadataStore from which ReadXml, Element and
        /// Placeholder get forms, cell lists and the placeholder.
        /// </summary>
        [Marker]
        internal Section(Guid id, MetadataStore cache)
        {
            guid = id;
            this.cache = cache;
        }

        public Guid Id
        {
            get
            {
                return guid;
            }
        }

        public MetadataStore Cache
        {
            get
            {
                return cache;
            }
        }

        /// <summary>
        /// Deserializes all properties of the current section instance from a XML stream
        /// <!-- 2008-04-05 -->
        /// </summary>
        /// <param name="reader">XmlReader to read from</param>
        public void ReadXml(XmlReader reader)
        {
            // Reading stops at EOF or once the reader reaches a node shallower than where it
            // started, which ends the enclosing element.
            int depth = reader.Depth;

            while (!reader.EOF && reader.Depth >= depth)
            {
                // Text, whitespace, comments and end tags are skipped so the switch sees only
                // elements.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                string value;

                switch (reader.LocalName)
                {
                    case "label":
                        // ReadElementString consumes the whole element, so no extra Read follows,
                        // unlike the form and sections cases.
                        value = reader.ReadElementString();
                        label = string.IsNullOrEmpty(value) ? null : (String)DataTypeUtil.ParseValue("string", value);
                        break;

                    case "order":
                        value = reader.ReadElementString();
                        orderIndex = string.IsNullOrEmpty(value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
                        break;

                    case "editmask":
                        value = reader.ReadElementString();
                        EditMask = string.IsNullOrEmpty(value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
                        break;

                    // The content goes to the cached FormItem only when the element has a child
                    // and the id is not empty; the Read afterward moves on one node so the loop
                    // continues.
                    case "form": // SectionLayout
                        SectionId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);

                        if (XmlHelper.AdvanceToChild(reader) && SectionId != Guid.Empty)
                        {
                            FormItem form = cache.GetOrCreateForm(SectionId);
                            form.ReadXml(reader);
                        }

                        reader.Read();

                        break;

                    case "sections": // FieldLayout
                        // The list is fetched by this section's own Id, not SectionId, and
                        // replaces any earlier list even when the element has no children.
                        itemList = cache.GetItemList(this.Id);

                        if (XmlHelper.AdvanceToChild(reader))
                            itemList.ReadXml(reader);

                        reader.Read();

                        break;

                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// Value equality by Id only, consistent with Equals and GetHashCode so sections behave as
        /// hashtable keys.
        /// </summary>
        public static bool operator ==(Section left, Section right)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(left, right))
                return true;

            // If one is null, but not both, return false.
            if (!System.Object.ReferenceEquals(left, null) &&
                !System.Object.ReferenceEquals(right, null))
                return left.Id == right.Id;

            return false;
        }

        /// <summary>
        /// Exact negation of ==, with the same null handling.
        /// </summary>
        public static bool operator !=(Section left, Section right)
        {
            // If both are null, or both are same instance, return false.
            if (System.Object.ReferenceEquals(left, right))
                return false;

            // If one is null, but not both, return true.
            if (!System.Object.ReferenceEquals(left, null) &&
                !System.Object.ReferenceEquals(right, null))
                return left.Id != right.Id;

            return true;
        }

        /// <summary>
        /// Returns null when no label was read.
        /// </summary>
        public override String ToString()
        {
            return label;
        }

        /// <summary>
        /// A null or non-Section argument gives false; another instance with the same Id gives
        /// true.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return (obj is Section && ((Section)obj).Id == this.Id);
        }

        /// <summary>
        /// Hashes the same Id that Equals compares, so equal sections share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public String Title
        {
            get
            {
                return label;
            }
        }

        public int Order
        {
            get
            {
                return orderIndex;
            }
        }

        /// <summary>
        /// Returns a row count: one more than the highest Row among the cells, e.g. cells in rows 0
        /// and 2 give 3, and no cells give 0. HitTest and DrawGrid use it as their row bound.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                int count = 0;

                // Add + 1 because row count starts from 0
                foreach (ReportSection cell in Items)
                    count = count < cell.Row + 1 ? cell.Row + 1 : count;

                return count;
            }
        }

        /// <summary>
        /// Null when SectionId is empty; BuildControls, RefreshControls and LayoutControls call
        /// GetTabControl on it.
        /// </summary>
        public FormItem Element
        {
            get
            {
                return SectionId != Guid.Empty ? cache.FetchForm(SectionId) : null;
            }
        }

        public ChildEntityBase Items
        {
            get
            {
                return itemList;
            }
        }

        /// <summary>
        /// Built by ReportSection.CreateSection on the first read that finds it null and kept for
        /// later reads; HitTest moves this same object to every hit slot, so callers share it.
        /// </summary>
        public SizedEntity Placeholder
        {
            get
            {
                if (placeholder == null)
                    Interlocked.Exchange<SizedEntity>(
                        ref placeholder, (SizedEntity)ReportSection.CreateSection(Guid.Empty, "nullsection", cache)
                    );

                return placeholder;
            }
        }

        /// <summary>
        /// RefreshControls treats a null result as a tab page not yet created.
        /// </summary>
        public TabPage GetTabPage(IRootProvider provider)
        {
            return (TabPage)provider.Root[this, Section.TabPageKey];
        }

        /// <summary>
        /// Gets the layout cell at the specified row and column in the current section, in screen coordinates.
        /// <!-- 2008/04/03 -->
        /// </summary>
        /// <param name="row">The row number of the cell.</param>
        /// <param name="column">The column number of the cell.</param>
        public Rectangle GetItemBounds(int row, int column)
        {
            ReportSection found = null;

            // Only the first cell in the row is found and the column is ignored for that search; a
            // row with no cell leaves found null and yields an empty rectangle.
            foreach (ReportSection cell in Items)
            {
                if (cell.Row == row)
                {
                    found = cell;
                    break;
                }
            }

            if (found == null)
                return Rectangle.Empty;

            // The panel comes from host, the control from the last build or refresh.
            Panel pnl = found.GetPanel(host);

            int left = 0;

            // Column 1 starts one BorderWidth right of the found panel's right edge, e.g. Left 4,
            // Width 190, BorderWidth 2 give 196; any other column starts at SmallMargin.
            if (column == 1)
                left = pnl.Bounds.Left + Theme.BorderWidth + pnl.Width;
            else
                left = Theme.SmallMargin; // Label Position 

            int y = pnl.Bounds.Top;

            // The rectangle takes the found panel's size and sits MediumMargin above its top.
            Rectangle rect = new Rectangle(left, y - Theme.MediumMargin
                , pnl.Bounds.Width, pnl.Bounds.Height);

            return rect;
        }

        /// <summary>
        /// Determines whether Cell exists at given row and column in the current section.
        /// </summary>
        public bool IsCellFree(int row, int column)
        {
            foreach (ReportSection cell in Items)
            {
                // Only twocolumn cells cover two columns; every other span type covers one.
                int span = (cell.SpanType == "twocolumn") ? 2 : 1;

                // The row test reduces to row == cell.Row, so a cell covers one row; e.g. a
                // twocolumn cell at row 3, column 0 fills (3,0) and (3,1). With no cells every
                // slot is free.
                if (row >= cell.Row && row < cell.Row + 1 &&
                    column >= cell.Column && column < (cell.Column + span))
                {
                    return false;
                }
            }

            return true;
        }

        public ReportSection HitTest(IRootProvider provider,
            int screenX, int screenY)
        {
            // The screen point becomes client coordinates of this section's panel so it can be
            // tested against GetItemBounds.
            Panel pnl = GetPanel(provider);
            Point loc = pnl.PointToClient(new Point(screenX, screenY));

            // Scans rows 0 to ColumnCount - 1 and columns 0 and 1; only free slots whose bounds
            // contain the point count and the first match wins. Rows without cells give an empty
            // rectangle and are never hit.
            for (int y = 0; y < ColumnCount; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    if (IsCellFree(y, x))
                    {
                        if (GetItemBounds(y, x).Contains(loc))
                        {
                            // Column goes to SetLength and row to SetDepth on the shared
                            // Placeholder; a null return means the point is over no free slot.
                            Placeholder.SetLength(x);
                            Placeholder.SetDepth(y);

                            return Placeholder;
                        }
                    }
                }
            }

            return null;
        }

        public Panel GetPanel(IRootProvider provider)
        {
            return (Panel)provider.Root[this, Section.PanelKey];
        }

        /// <summary>
        /// Creates the Cells for each Row in this section
        /// </summary>
        public void BuildControls(FormControl control)
        {
            // Remembered for GetItemBounds. The new TabPage and Panel are stored before GetTabPage
            // and GetPanel read them back below.
            host = control;
            control.Children[this, Section.TabPageKey] = new TabPage();
            control.Children[this, Section.PanelKey] = new Panel();

            TabControl tcl = Element.GetTabControl(control);
            TabPage tbp = GetTabPage(control);
            Panel pnl = GetPanel(control);

            // Layout stays suspended while properties and children are set and resumes without
            // forcing a layout pass.
            tbp.SuspendLayout();
            pnl.SuspendLayout();

            pnl.BorderStyle = BorderStyle.None;
            pnl.Location = new Point(0, 0);
            pnl.Name = "pnl" + control.NextId;
            pnl.TabIndex = control.NextId;
            pnl.Dock = DockStyle.Fill;
            pnl.BackColor = Theme.BackgroundColor;

            tbp.Padding = new Padding(2);
            tbp.AutoScroll = true;
            tbp.UseVisualStyleBackColor = true;
            tbp.BackColor = Theme.BackgroundColor;
            tbp.Name = "tbp" + control.NextId;
            tbp.TabIndex = control.NextId;
            tbp.Text = Title;

            tbp.Controls.Add(pnl);
            tcl.Controls.Add(tbp);


            // Each cell adds its own panels once the tab page and panel are attached.
            foreach (ReportSection cell in Items)
                cell.CreatePanels(control);

            tbp.ResumeLayout(false);
            pnl.ResumeLayout(false);
        }

        public void RefreshControls(FormDesignControl control)
        {
            host = control;
            // Tracks only whether the tab page is new; the page and panel are attached to the tab
            // control only then, so existing ones stay in place.
            bool created = false;

            if (GetTabPage(control) == null)
            {
                control.Children[this, Section.TabPageKey] = new BorderedTabPage();
                created = true;
            }

            if (GetPanel(control) == null)
            {
                // The new panel gets this section as its Painter.
                PaintablePanel paintable = new PaintablePanel();
                paintable.Painter = this;

                control.Children[this, Section.PanelKey] = paintable;
            }

            TabControl tcl = Element.GetTabControl(control);
            TabPage tbp = GetTabPage(control);
            Panel pnl = GetPanel(control);

            tbp.SuspendLayout();
            pnl.SuspendLayout();

            pnl.BorderStyle = BorderStyle.None;
            pnl.Location = new Point(0, 0);
            pnl.Name = "pnl" + control.NextSequence;
            pnl.TabIndex = control.NextSequence;
            pnl.Dock = DockStyle.Fill;
            pnl.BackColor = Theme.BackgroundColor;

            tbp.Padding = new Padding(2);
            tbp.AutoScroll = true;
            tbp.UseVisualStyleBackColor = true;
            tbp.BackColor = Theme.BackgroundColor;
            tbp.Name = "tbp" + control.NextSequence;
            tbp.TabIndex = control.NextSequence;
            tbp.Text = Title;

            if (created)
            {
                tbp.Controls.Add(pnl);
                tcl.Controls.Add(tbp);
            }

            // After the cells update, any direct child Panel of the section panel that no current
            // cell reports as its panel is removed.
            foreach (ReportSection cell in Items)
                cell.UpdatePanels(control);

            ArrayList rlt = new ArrayList();

            foreach (Control child in pnl.Controls)
            {
                Panel childPanel = child as Panel;

                if (childPanel != null && childPanel.Parent == pnl)
                {
                    // True here means no cell owns the panel; it turns false when a cell's
                    // GetPanel matches it.
                    bool foundExist = true;

                    foreach (ReportSection cell in Items)
                    {
                        if (childPanel.Equals(cell.GetPanel(control)))
                        {
                            foundExist = false;
                            break;
                        }
                    }

                    if (foundExist)
                        rlt.Add(child);
                }
            }

            // Removal runs after the scan so pnl.Controls isn't changed while it is being
            // enumerated.
            foreach (Control child in rlt)
                pnl.Controls.Remove(child);

            tbp.ResumeLayout(false);
            pnl.ResumeLayout(false);
        }

        /// <summary>
        /// Calculates the Panel's height
        /// </summary>
        /// <returns></returns>
        public int MeasureHeight()
        {
            // Add padding gap (top)
            int top = Theme.SmallMargin;

            // Highest Row #
            int maxRow = 0;

            // Highest row number, 0 with no cells, so the loop below still runs once.
            foreach (ReportSection cell in Items)
                maxRow = cell.Row > maxRow ? cell.Row : maxRow;

            // For each row #
            for (int y = 0; y <= maxRow; y++)
            {
                ReportSection left = null;
                ReportSection right = null;

                // The first cell of the row in Items order is left and any later one overwrites
                // right, whatever its Column or SpanType; with three cells in a row the middle one
                // is not measured.
                foreach (ReportSection cell in Items)
                {
                    if (cell.Row == y)
                    {
                        // If Left
                        if (left == null)
                        {
                            left = cell;
                        }
                        else
                        {
                            right = cell;
                        }
                    }
                }

                int leftHeight = 0;
                int rightHeight = 0;

                if (left != null)
                    leftHeight = left.ComputeHeight(0);

                if (right != null)
                    rightHeight = right.ComputeHeight(0);

                // Each row adds its taller cell plus BorderWidth, e.g. SmallMargin 4, BorderWidth
                // 2 and rows of heights 30/20 and 10/0 give 4 + 30 + 2 + 10 + 2 = 48; no cells
                // give SmallMargin + BorderWidth.
                top = rightHeight > leftHeight ? top + rightHeight : top + leftHeight;

                top += Theme.BorderWidth;
            }

            return top;
        }

        /// <summary>
        /// Lays out the cells of the section
        /// </summary>
        public void LayoutControls(IRootProvider provider)
        {
            TabControl tcl;
            TabPage tbp;
            Panel pnl;
            int height;

            tcl = Element.GetTabControl(provider);
            tbp = GetTabPage(provider);

            // Get child Panel's height
            pnl = GetPanel(provider);
            // Space left in the panel after the measured content and 2 more pixels, passed to
            // every cell, e.g. panel height 200 and measure 148 give 50.
            height = pnl.Height - this.MeasureHeight() - 2;
            height = height < 0 ? 0 : height; // don't assign negative values

            int top = Theme.SmallMargin;

            int maxRow = 0;

            foreach (ReportSection cell in Items)
                maxRow = cell.Row > maxRow ? cell.Row : maxRow;

            tbp.SuspendLayout();
            pnl.SuspendLayout();

            // Rows stack with the same pairing and spacing as MeasureHeight, but using the heights
            // LayoutItem returns.
            for (int y = 0; y <= maxRow; y++)
            {
                ReportSection left = null;
                ReportSection right = null;

                foreach (ReportSection cell in Items)
                {
                    if (cell.Row == y)
                    {
                        // If Left
                        if (left == null)
                        {
                            left = cell;
                        }
                        else
                        {
                            right = cell;
                        }
                    }
                }

                int leftHeight = 0;
                int rightHeight = 0;

                if (left != null)
                {
                    leftHeight = this.LayoutItem(provider,
                        left, top, height);
                }

                if (right != null)
                {
                    rightHeight = this.LayoutItem(provider,
                        right, top, height);
                }

                top = rightHeight > leftHeight ? top + rightHeight : top + leftHeight;

                // Add top-level gap between individual column render (row type panel)
                top += Theme.BorderWidth;
            }

            tbp.ResumeLayout(false);
            pnl.ResumeLayout(false);
        }

        /// <summary>
        /// Lays out a single cell and returns its height
        /// </summary>
        public int LayoutItem(IRootProvider provider, ReportSection cell,
            int top, int availableHeight)
        {
            Panel pnl = GetPanel(provider);

            // Two columns share the width left after three SmallMargins, e.g. width 400,
            // SmallMargin 4, BorderWidth 2 give columnWidth 194, fullWidth 392 and rightPosition
            // 200; integer division drops an odd pixel.
            int columnWidth = (pnl.Width - 2 * Theme.SmallMargin - Theme.SmallMargin) / 2;
            int fullWidth = pnl.Width - 2 * Theme.SmallMargin;
            int leftPosition = Theme.SmallMargin;
            int rightPosition = Theme.SmallMargin + columnWidth + Theme.BorderWidth;

            // Placement follows SpanType only: twocolumn spans the full width, rightcolumn starts
            // at the right position, anything else is one column wide at the left; cell.Column is
            // not used.
            int width = (cell.SpanType == "twocolumn") ? fullWidth : columnWidth;
            int left = (cell.SpanType == "rightcolumn") ? rightPosition : leftPosition;

            int height = 0;

            // LayoutPanel reports its height through the ref argument, which starts at 0.
            cell.LayoutPanel(provider, left, top, width, availableHeight, ref height);

            return height;
        }

        /// <summary>
        /// Determines whether any cell of the section shows the given control
        /// </summary>
        public bool ContainsItem(FormControl control)
        {
            // True as soon as any cell's ShouldShow accepts the control; false for no cells.
            foreach (ReportSection cell in Items)
            {
                if (cell.ShouldShow(control))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Draws the free cells of the section
        /// </summary>
        public void DrawGrid(Graphics graphics,
            Panel panel, ReportSection activeCell)
        {
            // Walks the same free slots as HitTest and outlines each in dash-dot one pixel inside
            // its bounds.
            for (int y = 0; y < ColumnCount; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    if (IsCellFree(y, x))
                    {
                        // Yellow only when activeCell is a SizedEntity, such as the Placeholder
                        // from HitTest, at this row and column; otherwise sky blue.
                        bool isActive = (activeCell as SizedEntity) != null &&
                            activeCell.Row == y &&
                            activeCell.Column == x;

                        Rectangle rect = this.GetItemBounds(y, x);
                        if (rect.IsEmpty)
                            continue;
                        Pen pen = new Pen(isActive ?
                            System.Drawing.Color.Yellow :
                            System.Drawing.Color.SkyBlue, (float)Theme.Unit);

                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                        rect.Inflate(-1, -1);
                        graphics.DrawRectangle(pen, rect);
                        // A pen is made and disposed per slot to release its GDI+ handle.
                        pen.Dispose();
                    }
                }
            }
        }
    }
}
