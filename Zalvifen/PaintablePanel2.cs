/*
 * A panel that hands its background drawing to a ReportSection painter and routes mouse input to
 * the hosting form's menu logic. The enclosing form is cast to IMenuFactory and used without a
 * null check, so it must implement that interface. Painter must be set before the panel paints.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
    public class PaintablePanel2 : Panel
    {
        public ReportSection CurrentPainter = null;

        public PaintablePanel2()
        {
            Cursor = Cursors.Default;
        }

        public ReportSection Painter
        {
            get
            {
                return CurrentPainter;
            }
            set
            {
                CurrentPainter = value;
            }
        }

        /// <summary>
        /// The base background is painted first, so the painter draws over it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            IMenuFactory wParentForm = this.FindForm() as IMenuFactory;

            ContextHolder wFormItem = wParentForm.CreateDefaultMenu();
            // The menu context's connection goes to the highlight only when a context exists and
            // has no transaction; otherwise null is passed.
            if (wFormItem == null ||
                wFormItem.Transaction != null)
                Painter.DrawHighlight(e.Graphics, this, null);
            else
                Painter.DrawHighlight(
                    e.Graphics, this, wFormItem.Connection);

            // Line sections are also drawn as a grid of cells, given the context's transaction, or
            // null when there is no context.
            if (Painter.IsLineSection)
            {
                GridLayoutPanel wPCell = Painter as GridLayoutPanel;

                wPCell.PaintCells(
                    e.Graphics, this,
                    wFormItem == null ? null : wFormItem.Transaction);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            IMenuFactory wParentForm = this.FindForm() as IMenuFactory;
            wParentForm.CreateMenu(this, e.X, e.Y);
        }

        protected override void WndProc(ref Message m)
        {
            // WM_LBUTTONDOWN is passed to ShowMenuAtClick and returned, so the base panel never
            // receives it.
            if (m.Msg == 0x0201) 
            {
                MessageFilter.ShowMenuAtClick(this, m);
                return; 
            }

            // Other mouse and key messages that MessageFilter recognizes are dropped as well, so
            // they never reach the base panel or its handlers.
            if (MessageFilter.IsRelevantMouseMessage(m) ||
                MessageFilter.IsKeyMessage(m))
                return;

            base.WndProc(ref m);
        }
    }
}
