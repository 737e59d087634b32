/*
 * A header bar whose selection state lives in its parent SelectablePanel's Selected property;
 * gaining focus selects it, and disposal clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
    public abstract class SelectableControlBase : HeaderBar
    {
        public abstract IFolderController Painter { get; }

        public SelectableControlBase()
        {
            BackColor = Color.Transparent;
            Direction = ToggleMode.On;
            Closer.ToolTipText = "Delete";
            InnerBorderVisible = false;
        }

        public bool IsSelected
        {
            get
            {
                SelectablePanel pcm = Parent as SelectablePanel;
                // Outside a SelectablePanel the control reads as unselected, and writes are
                // ignored.
                if (pcm == null)
                    return false;

                return pcm.Selected == this;
            }
            set
            {
                SelectablePanel pcm = Parent as SelectablePanel;
                if (pcm == null)
                    return;

                // Setting false clears the panel's selection even if another control holds it.
                pcm.Selected = value ? this : null;
            }
        }

        public override Rectangle GetButtonBounds()
        {
            // A square button inset one pixel. With HeaderSize 24 this is (1,1,22,22).
            int sizeMotif = HeaderSize - 2;
            int x = sizeMotif;
            Rectangle r = new Rectangle(1, 1, x, sizeMotif);
            return r;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            IsSelected = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Cleared before base disposal, which removes the control from its parent; after that,
            // Parent is null and the setter would do nothing.
            IsSelected = false;
            base.Dispose(disposing);
        }
    }
}
