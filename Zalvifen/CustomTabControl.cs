/*
 * A TabControl subclass that adds no behavior of its own.
 */
using System.Windows.Forms;
using Zalvifen;

namespace Zalvifen
{
    /// <summary>
    ///由开发者提供的TabControl
    /// </summary>
    public class CustomTabControl : System.Windows.Forms.TabControl
    {
        public CustomTabControl()
        {
        }
    }
}
