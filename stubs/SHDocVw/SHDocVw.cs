// Stand-in for Internet Explorer's automation library (SHDocVw, a COM library that is not on
// this machine), with the members BrowserHelper calls only. There is no browser here: the shell
// has no open browser windows, and a browser object only remembers where it was sent; it renders
// nothing and has no document.
using System.Collections;

namespace SHDocVw
{
    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0,
        READYSTATE_LOADING = 1,
        READYSTATE_LOADED = 2,
        READYSTATE_INTERACTIVE = 3,
        READYSTATE_COMPLETE = 4
    }

    /// <summary>The shell's open browser windows: none on this machine.</summary>
    public class ShellWindows : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return new InternetExplorer[0].GetEnumerator();
        }
    }

    public class InternetExplorer
    {
        public bool Visible { get; set; }
        public string FullName { get { return "iexplore.exe"; } }
        public int HWND { get { return 0; } }
        public object Document { get { return null; } }
        public string LocationURL { get; private set; }
        public tagREADYSTATE ReadyState { get; private set; }

        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            LocationURL = URL as string;
            ReadyState = tagREADYSTATE.READYSTATE_COMPLETE;
        }

        public void Stop()
        {
        }
    }
}
