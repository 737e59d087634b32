/*
 * Link label that opens a menu on left-button-down (0x201), swallows other relevant mouse and key
 * messages, and passes the rest to the base.
 */
using System.Windows.Forms;
using Zalvifen;
namespace Zalvifen
{
 public class ClickFilterControl:ThemedLinkLabel
 {
  public ClickFilterControl()
  {
   this.Cursor = Cursors.Default;
  }

  protected override void WndProc(ref Message m)
  { if (m.Msg == 0x201) MessageFilter.ShowMenuAtClick(this, m);
   else if (!MessageFilter.IsRelevantMouseMessage(m) && !MessageFilter.IsKeyMessage(m)) base.WndProc(ref m);
  }
}
}
