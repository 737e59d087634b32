/*
 * Edits the position and size of one form cell inside its section's grid, which has two columns
 * and any number of rows. A LayoutCell binds to a CellWrapper found in the form's tab and section
 * tree and copies its label and spans into public fields. The property setters and the move
 * commands then rewrite Row, Column and span values on that cell and on its neighbours in the same
 * section. Most of these paths finish with CompactGrid, which deletes rows that are empty in both
 * columns. They then raise a state change.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms.Design;
#pragma warning disable 108

namespace Zalvifen
{
    /// <summary>
    /// a layout cell specialized to support sections
    /// </summary>
    public class LayoutCell : FormModuleBase
    {
        /// <summary>
        /// LabelText, ShowLabelFlag and the two span fields are copies of the bound cell's values,
        /// filled by BindCell. The span setters compare new values against these copies, not
        /// against Cell.
        /// </summary>
        public string LabelText; //my title
        public Boolean ShowLabelFlag; //do I display my title
        public int ColumnSpanValue;
        public int RowSpanValue;
        /// <summary>
        /// Stays null until BindCell finds a cell with a matching id.
        /// </summary>
        public CellWrapper Cell = null;
        public LayoutCell(FormCell cellData, 
            FormModel form)
            : base(form)
        {
            BindCell(cellData);
        }
        public CellWrapper GetCell()
        {
            return Cell;
        }
        /// <summary>
        /// Searches for the tab with the cell's section's tab id, then the section with that id,
        /// then the cell with that id. It copies the found cell's label and spans into the fields.
        /// </summary>
        public void BindCell(FormCell cellData)
        {
            // Clearing first means a failed search leaves Cell null, not the previously bound
            // cell. The reads after the loops then throw NullReferenceException.
            Cell = null;
            foreach (FormTab tab in Form.Tabs)
                if (tab.Id == cellData.Section.Tab.Id)
                {
                    foreach (FormSection section in tab.Sections)
                        if (section.Id == cellData.Section.Id)
                        {
                            // Each break stops its own loop. After the first matching section the
                            // search stops even if no cell matched, and after the first matching
                            // tab it stops too. Only the first matching tab and section are
                            // searched.
                            foreach (CellWrapper cell in section.Cells)
                                if (cellData.Id == cell.Id)
                                {
                                    //we found it
                                    Cell = cell;
                                    break;
                                }
                            break;
                        }
                    break;
                }
            LabelText = Cell.Label;
            ShowLabelFlag = Cell.ShowLabel;
            ColumnSpanValue = Cell.ColSpan;
            RowSpanValue = Cell.RowSpan;
        }

        #region properties
        [Description("The label of the section")]
        [Category("Appearance")]
        public string SectionLabel
        {
            get
            {
                return LabelText;
            }
            set
            {
                LabelText = value;
                // The value is written through to the model cell. A state change is raised only
                // while the label is shown.
                Cell.Label = LabelText;
                if (ShowLabel)
                    RaiseStateChanged();
            }
        }
        [Category("Appearance")]
        [Description("Show a section label if true")]
        public Boolean ShowLabel
        {
            get
            {
                return ShowLabelFlag;
            }
            set
            {
                ShowLabelFlag = value;
                Cell.ShowLabel = ShowLabelFlag;
                RaiseStateChanged();
            }
        }
        [Category("Appearance")]
        [Description("Define the number of columns this cell will span. Valid value is one or two")]
        public int ColumnSpan
        {
            get
            {
                return ColumnSpanValue;
            }
            set
            {
                // The value is clamped to 1..2. For example, 5 becomes 2 and 0 becomes 1.
                int newValue = value;
                newValue = (newValue > 2) ? 2 : newValue;
                newValue = (newValue < 1) ? 1 : newValue;
                // Widening calls SpanFullWidth and narrowing calls SetHalfWidth. Both run while
                // ColumnSpanValue still holds the old span. SpanFullWidth sets the cell's Column
                // to 0 and its ColSpan to 2.
                if (newValue != ColumnSpanValue)
                {
                    // call this before changing the model
                    if (newValue > ColumnSpanValue)
                        SpanFullWidth();
                    else
                        SetHalfWidth();
                    ColumnSpanValue = newValue;
                    RaiseStateChanged();
                }
            }
        }
        [Category("Appearance")]
        [Description("Define the number of rows this cell will span.")]
        public int RowSpan
        {
            get
            {
                return RowSpanValue;
            }
            set
            {
                int newValue = value;
                newValue = (newValue < 1) ? 1 : newValue;
                // The value is clamped below at 1, with no upper bound. The whole change is
                // ignored unless IsRowResizable returns true. Growing calls GrowRowSpan, which may
                // push other cells down. Shrinking only sets the span and compacts.
                if (IsRowResizable() && (newValue != RowSpanValue))
                {
                    // call this before changing the model
                    if (newValue > RowSpanValue)
                        GrowRowSpan(newValue);
                    else
                        SetRowSpan(newValue);
                    RowSpanValue = newValue;
                    RaiseStateChanged();
                }
            }
        }

        /// <summary>
        /// Returns bit flags. 8 means single-column in column 0, 4 means single-column in the other
        /// column, 1 means the cell is below row 0, and 2 means its bottom edge is above the
        /// section's lowest bottom edge. Example: a 1x1 cell at column 0, row 2, in a section whose
        /// lowest bottom is 5, gives 8|1|2 = 11.
        /// </summary>
        public override int GetPriority()
        {
            int numSize = 0;
            // can I be resized wider
            if (Cell.ColSpan == 1)
            {
                numSize = (Cell.Column == 0) ? numSize | 8 : numSize | 4;
            }
            // can I be resized smaller?
            if (Cell.Row > 0) numSize |= 1;

            // can I be resized shorter
            int maxRow = -1;
            // After the loop, maxRow holds the largest exclusive bottom, Row + RowSpan, over all
            // cells in the section, this cell included.
            foreach (CellWrapper cell in Cell.Section.Cells)
            {
                if ((cell.Row + cell.RowSpan) > maxRow)
                    maxRow = cell.Row + cell.RowSpan;
            }
            if ((Cell.Row + Cell.RowSpan) < maxRow)
                numSize |= 2;

            return numSize;
        }

        #endregion
        #region override implementation
        /// <summary>
        /// Refresh moves the cell down one slot through ClaimSpaceBelow, then compacts.
        /// </summary>
        public override void Refresh()
        {
            ClaimSpaceBelow();
            CompactGrid();
            RaiseStateChanged();
            // update the panel
        }

        /// <summary>
        /// Validate moves the cell up one slot through ClaimSpaceAbove, then compacts.
        /// </summary>
        public override void Validate()
        {
            ClaimSpaceAbove();
            CompactGrid();
            RaiseStateChanged();
        }

        /// <summary>
        /// Load and Unload both move the cell to the other column through ClaimSpaceSide.
        /// </summary>
        public override void Load()
        {
            ClaimSpaceSide();
            CompactGrid();
            RaiseStateChanged();
        }

        public override void Unload()
        {
            ClaimSpaceSide();
            CompactGrid();
            RaiseStateChanged();
        }

        #endregion

        #region right-click commands

        /// <summary>
        /// Puts newCell directly under this cell, with the same Column and ColSpan and a RowSpan of
        /// 1. If the squares under the cell are free in every column it covers, nothing moves.
        /// Otherwise every cell starting at or below that row is pushed down one row first.
        /// Example: this cell is at row 2 with RowSpan 2, so newCell goes to row 4.
        /// </summary>
        public void InsertCellAfter(CellWrapper newCell)
        {
            if (((Cell.ColSpan == 2)
                    && IsPositionFree(Cell.Row + Cell.RowSpan, 0)
                    && IsPositionFree(Cell.Row + Cell.RowSpan, 1))
                || ((Cell.ColSpan == 1)
                    && IsPositionFree(Cell.Row + Cell.RowSpan, Cell.Column)))
            {
                newCell.Column = Cell.Column;
                newCell.Row = Cell.Row + Cell.RowSpan;
                newCell.ColSpan = Cell.ColSpan;
                newCell.RowSpan = 1;
            }
            else
            {
                // newCell is added only after this shift, so it is not shifted itself.
                int row = Cell.Row + Cell.RowSpan;
                foreach (CellWrapper existCell in Cell.Section.Cells)
                {
                    if (existCell.Row >= row)
                        existCell.Row += 1;
                }
                newCell.Column = Cell.Column;
                newCell.Row = Cell.Row + Cell.RowSpan;
                newCell.ColSpan = Cell.ColSpan;
                newCell.RowSpan = 1;
            }

            // The cell is added without compacting and without checking whether it is already in
            // the list.
            Cell.Section.Cells.Add(newCell);
            RaiseStateChanged();
        }

        /// <summary>
        /// Submits the converted source through the bound cell's session, then compacts this cell's
        /// section.
        /// </summary>
        public void DuplicateCell(CellWrapper source)
        {
            Cell.BaseObject.Session.Submit(
                 CellWrapper.ToObjectItem(source)
                 );
            CompactGrid();
            RaiseStateChanged();
        }

        /// <summary>
        /// Places newSection on the row after the current section, as a two-column section with
        /// RowSpan 1. It pushes other sections of the tab that start at or below that row down one.
        /// Only the current section's Row is used, not its RowSpan.
        /// </summary>
        public void AddTwoColumnSection(FormSection newSection)
        {
            FormSection existInner = Cell.Section;
            newSection.Column = 0;
            newSection.Row = existInner.Row + 1;
            newSection.RowSpan = 1;
            newSection.SectionType = "twocolumn";
            foreach (FormSection otherSection in existInner.Tab.Sections)
            {
                // The Equals test keeps newSection from being shifted if it is already among the
                // tab's sections.
                if (!otherSection.Equals(newSection) && otherSection.Row >= newSection.Row)
                    otherSection.Row += 1;
            }
            existInner.Tab.Sections.Add(newSection);
            RaiseStateChanged();
        }
        /// <summary>
        /// Looks at the one-row strip directly above the cell, across its columns. If the strip is
        /// empty, the cell moves up one; at row 0 this makes Row -1.
        /// </summary>
        public void ClaimSpaceAbove()
        {
            Rectangle lookForArea = new Rectangle(Cell.Column, Cell.Row - 1, Cell.ColSpan, 1);
            FormSection existInner = Cell.Section;

            ArrayList underneath = new ArrayList();
            foreach (CellWrapper testCell in existInner.Cells)
            {
                CellWrapper toTest = testCell as CellWrapper;
                Rectangle testArea = new Rectangle(toTest.Column, toTest.Row,
                    toTest.ColSpan, toTest.RowSpan);
                if (lookForArea.IntersectsWith(testArea))
                    underneath.Add(toTest);
            }
            if (underneath.Count > 0)
            {
                CellWrapper lastCell = underneath[0] as CellWrapper;
                // One cell of the same width is swapped with this one. Example: a cell above at
                // row 1 with span 1, and this cell at row 2 with span 2. The cell above moves to
                // row 3 and this cell moves to row 1.
                if ((underneath.Count == 1) && (lastCell.ColSpan == Cell.ColSpan))
                {
                    lastCell.Row += Cell.RowSpan;
                    Cell.Row -= lastCell.RowSpan;
                }
                else if ((underneath.Count == 1) && (lastCell.ColSpan > Cell.ColSpan))
                {
                    // A single wider cell above stays in front of this one's new top. Every other
                    // cell at or below that cell's row is pushed down by this cell's RowSpan.
                    Cell.Row -= lastCell.RowSpan;
                    int existRow = lastCell.Row;
                    foreach (CellWrapper otherCell in Cell.Section.Cells)
                    {
                        if ((otherCell.Row >= existRow)
                            && (otherCell.Id != Cell.Id))
                        {
                            otherCell.Row += Cell.RowSpan;
                        }
                    }
                }
                else
                {
                    // With several cells above, or one narrower cell, the tallest of them sets
                    // maxHeight. Cells starting below this cell are pushed down by maxHeight. The
                    // cells found above move down by this cell's RowSpan plus maxHeight.
                    int maxHeight = 0;
                    foreach (CellWrapper fromCell in underneath)
                        maxHeight = maxHeight > fromCell.RowSpan ? maxHeight : fromCell.RowSpan;
                    int existRow = Cell.Row;
                    foreach (CellWrapper otherCell in Cell.Section.Cells)
                    {
                        if (otherCell.Row > existRow)
                            otherCell.Row += maxHeight;
                    }
                    foreach (CellWrapper fromCell in underneath)
                        fromCell.Row += Cell.RowSpan + maxHeight;
                }
            }
            else
                Cell.Row -= 1;
        }

        /// <summary>
        /// Mirrors ClaimSpaceAbove, using the one-row strip just past the cell's bottom edge. If
        /// that strip is empty, the cell moves down one.
        /// </summary>
        public void ClaimSpaceBelow()
        {
            Rectangle lookForArea = new Rectangle(Cell.Column, Cell.Row + Cell.RowSpan, Cell.ColSpan, 1);
            FormSection existInner = Cell.Section;

            // find the ones its underneath
            ArrayList underneath = new ArrayList();
            foreach (CellWrapper testCell in existInner.Cells)
            {
                CellWrapper toTest = testCell as CellWrapper;
                Rectangle testArea = new Rectangle(toTest.Column, toTest.Row,
                    toTest.ColSpan, toTest.RowSpan);
                if (lookForArea.IntersectsWith(testArea))
                    underneath.Add(toTest);
            }
            if (underneath.Count > 0)
            {
                CellWrapper lastCell = underneath[0] as CellWrapper;
                // Swap example: this cell at row 1 with span 1, and a cell below at row 2 with
                // span 2. The cell below moves to row 1 and this cell moves to row 3.
                if ((underneath.Count == 1) && (lastCell.ColSpan == Cell.ColSpan))
                {
                    lastCell.Row -= Cell.RowSpan;
                    Cell.Row += lastCell.RowSpan;
                }
                else if ((underneath.Count == 1) && (lastCell.ColSpan > Cell.ColSpan))
                {
                    // Cells after the wider cell's row are pushed down to make room. This cell
                    // then jumps past the wider cell: its Row grows by its own span plus the wider
                    // cell's span.
                    int existRow = lastCell.Row;
                    foreach (CellWrapper otherCell in Cell.Section.Cells)
                    {
                        if (otherCell.Row > existRow)
                        {
                            otherCell.Row += Cell.RowSpan;
                        }
                    }
                    Cell.Row += Cell.RowSpan + lastCell.RowSpan;
                }
                else
                {
                    // Cells at or below this cell's row, this cell included, are pushed down by
                    // maxHeight. The cells found below are pulled back up by this cell's RowSpan
                    // plus maxHeight.
                    int maxHeight = 0;
                    foreach (CellWrapper fromCell in underneath)
                        maxHeight = maxHeight > fromCell.RowSpan ? maxHeight : fromCell.RowSpan;
                    int existRow = Cell.Row;
                    foreach (CellWrapper otherCell in Cell.Section.Cells)
                    {
                        if (otherCell.Row >= existRow)
                            otherCell.Row += maxHeight;
                    }
                    foreach (CellWrapper fromCell in underneath)
                        fromCell.Row -= Cell.RowSpan + maxHeight;
                }
            }
            else
                Cell.Row += 1;
        }

        /// <summary>
        /// Only the "text" and "custom" cell types can change RowSpan. Every other type, unknown
        /// ones included, returns false.
        /// </summary>
        public Boolean IsRowResizable()
        {
            switch (Cell.CellType)
            {
                case "text":
                    return true;
                case "picklist":
                case "lookup":
                case "boolean":
                case "datetime":
                case "file":
                case "null":
                    return false;
                case "custom":
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns true when no cell in the section, this one included, covers the square at (row,
        /// column).
        /// </summary>
        public Boolean IsPositionFree(int row, int column)
        {
            FormSection existInner = Cell.Section;
            foreach (CellWrapper otherCell in existInner.Cells)
            {
                // Spans are half-open. A cell at row 2 with RowSpan 2 covers rows 2 and 3 but not
                // row 4.
                if ((row >= otherCell.Row) && (row < (otherCell.Row + otherCell.RowSpan))
                    && (column >= otherCell.Column) && (column < (otherCell.Column + otherCell.ColSpan)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A full-width cell pushes every cell starting at or past its old bottom edge down by the
        /// whole increase. A half-width cell first counts how many squares below it in its own
        /// column are free, in a row and up to the increase.
        /// </summary>
        public void GrowRowSpan(int newRowSpan)
        {
            int heightIncrease = newRowSpan - Cell.RowSpan;
            FormSection section = Cell.Section;
            if (Cell.ColSpan == 2)
            {
                //everybody gets bumpted
                foreach (CellWrapper otherCell in section.Cells)
                {
                    if (otherCell.Row >= (Cell.Row + Cell.RowSpan))
                    {
                        otherCell.Row = otherCell.Row + heightIncrease;
                    }
                }
            }
            else
            {
                // find first gutter close
                int spaceAvail = 0;
                // Example: row 0, span 1, growing to 3 gives an increase of 2. If row 1 is free
                // and row 2 is taken, spaceAvail is 1.
                if (IsPositionFree(Cell.Row + Cell.RowSpan, Cell.Column))
                {
                    spaceAvail++;
                    for (int offset = 0; offset < (heightIncrease - 1); offset++)
                    {
                        if (IsPositionFree(Cell.Row + Cell.RowSpan + offset + 1, Cell.Column))
                            spaceAvail++;
                        else
                            break;
                    }
                }
                // Cells in both columns that start past Cell.Row + spaceAvail are pushed down by
                // the shortfall. In the example, cells starting after row 1 move down 1, so a cell
                // at row 2 goes to row 3.
                if (spaceAvail < heightIncrease)
                {
                    //check the other side
                    foreach (CellWrapper otherCell in section.Cells)
                    {
                        if (otherCell.Row > (Cell.Row + spaceAvail))
                        {
                            otherCell.Row = otherCell.Row + heightIncrease - spaceAvail;
                        }
                    }
                }
            }

            // RowSpan is changed only after the pushes, because they read the old bottom edge.
            Cell.RowSpan = newRowSpan;
            CompactGrid();
        }

        /// <summary>
        /// Shrinking leaves a gap under the cell. CompactGrid removes it only for rows that are
        /// empty in both columns.
        /// </summary>
        public void SetRowSpan(int newRowSpan)
        {
            Cell.RowSpan = newRowSpan;
            CompactGrid();
        }

        /// <summary>
        /// Looks at the other column over this cell's rows. First it handles a cell there that
        /// starts inside this range and runs below this cell's bottom edge. Then it moves this cell
        /// below the lowest cell still found. Finally it makes the cell full width in column 0 and
        /// compacts.
        /// </summary>
        public void SpanFullWidth()
        {
            // is there one to my left
            Rectangle lookForArea = new Rectangle((Cell.Column == 0) ? 1 : 0, Cell.Row, 1, Cell.RowSpan);
            FormSection section = Cell.Section;
            ArrayList at = new ArrayList();
            foreach (CellWrapper candidate in section.Cells)
            {
                Rectangle candidateArea = new Rectangle(candidate.Column, candidate.Row, candidate.ColSpan, candidate.RowSpan);
                if (lookForArea.IntersectsWith(candidateArea))
                    at.Add(candidate);
            }
            if (at.Count > 0)
            {
                CellWrapper overhanging = null;
                foreach (CellWrapper other in at)
                {
                    System.Drawing.Point topLeft = new System.Drawing.Point(other.Column, other.Row);
                    if (lookForArea.Contains(topLeft) && ((other.Row + other.RowSpan) > (Cell.Row + Cell.RowSpan)))
                    {
                        // The removal from at is followed at once by break, so the foreach
                        // enumerator is never advanced after the list changes.
                        at.Remove(other);
                        overhanging = other;
                        break;
                    }
                }
                // Example: this cell at row 2 with span 1, and an overhanging cell at row 2 with
                // span 3. The shift is 1 + 2 - 2 + 1 = 2, so the overhanging cell moves to row 4.
                // Cells starting after row 3 move down 2 as well.
                if (overhanging != null)
                {
                    // move everybody below my end below the top of overhanging
                    int shift = Cell.RowSpan + Cell.Row - overhanging.Row + 1;
                    foreach (CellWrapper other in section.Cells)
                    {
                        if (other.Row > (Cell.Row + Cell.RowSpan))
                        {
                            other.Row += shift;
                        }
                    }
                    overhanging.Row += shift;
                }
                //move me up to the top of the lowest one I found
                CellWrapper lowest = null;
                int lowestRow = -1;
                foreach (CellWrapper other in at)
                {
                    if ((other != null) && (other.Row > lowestRow))
                    {
                        lowestRow = other.Row;
                        lowest = other;
                    }
                }
                // The lowest found cell always intersects this cell's rows, so bumpFrom is always
                // above this cell's Row. The loop therefore never moves this cell or that lowest
                // cell; the cell is moved once, afterwards.
                if (lowest != null)
                {
                    //need to bump some cells
                    int bumpInc = lowest.Row + lowest.RowSpan - Cell.Row;
                    int bumpFrom = lowest.Row + lowest.RowSpan;
                    // bumpFrom is the smaller of the two bottom edges. Example: lowest at row 1
                    // with span 2, and this cell at row 2 with span 1. bumpInc is 1, bumpFrom is
                    // 3, and this cell moves to row 3.
                    bumpFrom = (bumpFrom > (Cell.Row + Cell.RowSpan)) ? Cell.Row + Cell.RowSpan : bumpFrom;
                    foreach (CellWrapper other in section.Cells)
                    {
                        if (other.Row >= bumpFrom)
                            other.Row += bumpInc;
                    }
                    Cell.Row += bumpInc;
                }
            }
            Cell.Column = 0;
            Cell.ColSpan = 2;
            CompactGrid();
        }
        /// <summary>
        /// Only ColSpan changes, so Column stays where it was. After SpanFullWidth that is 0, and
        /// no other cells move.
        /// </summary>
        public void SetHalfWidth()
        {
            Cell.ColSpan = 1;
        }

        /// <summary>
        /// Moves the cell to the other column and makes room there. The cells that overlap its rows
        /// on that side are aligned beside it, then put into this cell's current column.
        /// </summary>
        public void ClaimSpaceSide()
        {
            int otherColumn = (Cell.Column != 0 ? 0 : 1);
            Rectangle lookForArea = new Rectangle(otherColumn, Cell.Row, 1, Cell.RowSpan);
            FormSection section = Cell.Section;
            ArrayList beside = new ArrayList();
            foreach (CellWrapper other in section.Cells)
            {
                Rectangle otherArea = new Rectangle(other.Column, other.Row, other.ColSpan, other.RowSpan);
                if (lookForArea.IntersectsWith(otherArea))
                    beside.Add(other);
            }
            if (beside.Count > 0)
            {
                // The start value is above any expected row, so the first cell in beside replaces
                // it.
                int topRow = 268435455;
                int bottomRow = -1;
                CellWrapper addAbove = null;
                CellWrapper bottomCell = null;
                foreach (CellWrapper other in beside)
                {
                    if (other.Row < topRow)
                    {
                        addAbove = other;
                        topRow = other.Row;
                    }
                    if (other.Row > bottomRow)
                    {
                        bottomRow = other.Row;
                        bottomCell = other;
                    }
                }
                // If a cell on the other side starts higher, this cell and everything at or below
                // its row move down by the gap. That cell is moved down by the same gap, so it
                // lands on this cell's old row.
                if (topRow < Cell.Row)
                {
                    int bumpInc = Cell.Row - topRow;
                    int bumpFrom = Cell.Row;
                    foreach (CellWrapper other in section.Cells)
                    {
                        if (other.Row >= bumpFrom)
                        {
                            other.Row += bumpInc;
                        }
                    }
                    addAbove.Row += bumpInc;
                }
                // bottomCell is the beside cell with the largest Row, read after the first bump.
                // Anything starting at or after this cell's bottom is pushed down until its bottom
                // edge is reached.
                bottomRow = bottomCell.Row + bottomCell.RowSpan;
                if (bottomRow > (Cell.Row + Cell.RowSpan))
                {
                    int bumpInc = bottomRow - Cell.Row - Cell.RowSpan;
                    int bumpFrom = Cell.Row + Cell.RowSpan;
                    foreach (CellWrapper other in section.Cells)
                    {
                        if (other.Row >= bumpFrom)
                        {
                            other.Row += bumpInc;
                        }
                    }
                }
                //realign their x's
                foreach (CellWrapper other in beside)
                {
                    other.Column = Cell.Column;
                }
            }
            // The move happens last, so the beside cells take the column this cell is leaving.
            CellWrapper current = Cell;
            int newColumn;
            if (Cell.Column != 0)
                newColumn = 0;
            else
                newColumn = 1;
            current.Column = newColumn;
        }

        /// <summary>
        /// lastRow ends as the largest inclusive bottom row, Row + RowSpan - 1, or 0 when the
        /// section has no cells.
        /// </summary>
        public void CompactGrid()
        {
            int lastRow = 0;
            foreach (CellWrapper testCell in Cell.Section.Cells)
            {
                if ((testCell.Row + testCell.RowSpan) > lastRow)
                    lastRow = testCell.RowSpan + testCell.Row - 1;
            }

            // The scan runs bottom-up because ShiftRowsUp only moves rows past y, and those rows
            // are already checked. Example: if rows 3 and 4 are both empty, each is removed in
            // turn and none is skipped.
            for (int y = lastRow; y >= 0; y--)
            {
                if (IsPositionFree(y, 0) && IsPositionFree(y, 1))
                {
                    ShiftRowsUp(y);
                }
            }
        }
        /// <summary>
        /// Moves every cell that starts after row up by one. It does not check that row is empty;
        /// CompactGrid does that before calling it.
        /// </summary>
        public void ShiftRowsUp(int row)
        {
            foreach (CellWrapper testCell in Cell.Section.Cells)
            {
                if (testCell.Row > row)
                    testCell.Row -= 1;
            }
        }
        #endregion

    }
}
