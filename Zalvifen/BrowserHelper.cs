using System;
using SHDocVw;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace Zalvifen
{
    public class BrowserHelper
    {
        /// <summary>
        /// If any IE window is already open, a new COM instance is opened at the url. Otherwise
        /// IExplore.exe is launched, and the matching window is polled for once per second.
        /// </summary>
        public static InternetExplorer FindOrLaunchBrowser(string url, int timeout)
        {
            SHDocVw.ShellWindows WebIE = new SHDocVw.ShellWindows();
            bool found = false;
            InternetExplorer browser;
            foreach (InternetExplorer tempExplorer in WebIE)
            {
                if (Path.GetFileNameWithoutExtension(tempExplorer.FullName).ToLowerInvariant().Equals("iexplore"))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                browser = new InternetExplorer();
                browser.Visible = true;
                object flags = null;
                object targetFrameName = null;
                object postData = null;
                object headers = null;
                object target = url;
                browser.Navigate2(ref target, ref flags, ref targetFrameName, ref postData, ref headers);
                return browser;
            }
            else
            {
                Process p = Process.Start("IExplore.exe", url);

                while (timeout > 0)
                {
                    foreach (InternetExplorer tempExplorer in WebIE)
                    {
                        if (Path.GetFileNameWithoutExtension(tempExplorer.FullName).ToLowerInvariant().Equals("iexplore"))
                        {
                            // The launched process is matched to a shell window by its main window
                            // handle.
                            if (tempExplorer.HWND == (int)p.MainWindowHandle)
                                return tempExplorer;
                        }
                    }
                    Thread.Sleep(1000);
                    timeout--;
                }
                // Gives null when no window matches within timeout seconds.
                return null;
            }
        }
        /// <summary>
        /// Polls once per second. When the budget runs out, loading is stopped and false is
        /// returned.
        /// </summary>
        public static bool WaitForLoad(InternetExplorer browser, int seconds)
        {
            while (browser.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE)
            {
                if (seconds == 0)
                {
                    browser.Stop();
                    return false;
                }
                Thread.Sleep(1000);
                seconds--;
            }
            return true;
        }

        /// <summary>
        /// Fills a form only when it has exactly one text input and one password input. An input
        /// with no type counts as text.
        /// </summary>
        public static void FillLoginForm(string url, string userName, string password, string reserved1, string reserved2, string reserved3)
        {
            InternetExplorer browser = FindOrLaunchBrowser(url, 60);
            WaitForLoad(browser, 60);
            IComDocument document = browser.Document as IComDocument;
            IComDispatch forms = document.GetShapes();
            int count = forms.GetFlags();
            for (int i = 0; i < count; i++)
            {
                object index = i;
                IItemCollection elements = forms.Invoke(index, index) as IItemCollection;
                IComWindow2 textInput = null;
                IComWindow2 passwordInput = null;
                IComWindow2 submitInput = null;
                int textCount=0, passwordCount=0, submitCount=0;
                foreach (IComSheet el in elements)
                {
                    IComWindow2 input = el as IComWindow2;
                    if (input != null)
                    {
                        string type = input.GetUrl();

                        if (string.IsNullOrEmpty(type) || type.ToLowerInvariant() == "text")
                        {
                            textCount++;
                            textInput = input;
                        }
                        else if (type.ToLowerInvariant() == "password")
                        {
                            passwordCount++;
                            passwordInput = input;

                        }
                        else if (type.ToLowerInvariant() == "submit")
                        {
                            submitCount++;
                            submitInput = input;
                        }
                    }
                }

                if (passwordCount == 1 && textCount == 1)
                {
                    passwordInput.SetTitle(password);
                    textInput.SetTitle(userName);
                    // Submit is clicked only when the form has exactly one submit input. Otherwise
                    // the fields are just filled in.
                    if (submitCount == 1)
                    {
                        IComSheet submit = submitInput as IComSheet;
                        submit.ClearSheet();
                    }
                }
            }
        }
    }
}
