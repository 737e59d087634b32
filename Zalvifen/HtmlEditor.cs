/*
 * Wraps a WebBrowser as a rich-text HTML editor. The constructor loads an empty document and
 * switches it into edit mode, and the formatting methods forward named editing commands to
 * Document.ExecCommand, each guarded by a Document null check. Property getters read state back
 * through the IComDocument view of the DOM and return defaults until ReadyState is Complete, while
 * the Can and Is methods query that DOM directly with no such guard. Right-clicking a hyperlink
 * replaces the browser menu with an Open Link item that passes the link's href to
 * ShellUtilities.OpenUrl, and Escape cancels and closes an enclosing PimObjectForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Security.Cryptography;

namespace Zalvifen
{
    public class HtmlEditor : WebBrowser
    {
        /// <summary>
        /// menu strip for the web browser.
        /// </summary>
        public ContextMenuStrip LinkMenu;
        public ToolStripMenuItem OpenLinkItem;
        public System.ComponentModel.IContainer Components;

        /// <summary>
        /// DOM view cached once in the constructor. Within this class only CanUndo reads it, while
        /// the other queries fetch Document.DomDocument afresh on each call. It stays null if
        /// Document was null when the constructor ran.
        /// </summary>
        public IComDocument HtmlDom = null;

        // -------------------------- 

        public HtmlEditor()
            : base()
        {

            this.AllowWebBrowserDrop = false;
            this.IsWebBrowserContextMenuEnabled = false;
            // Assigning an empty DocumentText gives the control a document, so the edit-mode setup
            // below has something to act on when Document is available.
            this.DocumentText = "";

            /// Activates EDIT mode
            if (this.Document != null) {
                Object none = null;

                HtmlDom = Document.DomDocument as IComDocument;
                // Switches the document into editing mode, after which the formatting commands in
                // this class act on the user's selection.
                this.Document.ExecCommand("EditMode", false, none);
                // Routes right-clicks to OnContextMenuShowing, which stands in for the built-in
                // menu disabled above.
                this.Document.ContextMenuShowing += new HtmlElementEventHandler(this.OnContextMenuShowing);
            }

        }  // web  browser

        public ErrorCode FontSize {
            get {

                /// document!=null condition
                if (this.ReadyState != WebBrowserReadyState.Complete)
                    return ErrorCode.None;

                IComDocument d = this.Document.DomDocument as IComDocument;

                // The size comes back as an object; a null converts to an empty string and falls
                // through to ErrorCode.None.
                string su = Convert.ToString(d.GetNamedValue("FontSize"));

                // Each size level from "1" to "7" maps in order to one ErrorCode member, e.g. "3"
                // gives InvalidArgument; any other text gives None.
                switch (su) {
					/// "1"=>Size8pt, "2"=>Size10pt, "3"=>Size12pt, "4"=>Size14pt, "5"=>"Size24pt","6"=>Size36pt", "7"=>Size48pt
                    case "1":
                        return ErrorCode.NotFound;
                    case "2":
                        return ErrorCode.AccessDenied;
                    case "3":
                        return ErrorCode.InvalidArgument;
                    case "4":
                        return ErrorCode.IOError;
                    case "5":
                        return ErrorCode.Timeout;
                    case "6":
                        return ErrorCode.Cancelled;
                    case "7":
                        return ErrorCode.Unknown;
                    default:
                        return ErrorCode.None;

                } /// swit

            }

            set {

                int size = (int)value;
                // The enum's underlying integer is sent as the size level, with 0 raised to 1 so
                // the command never receives zero.
                size = size == 0 ? 1 : size;

                this.Document.ExecCommand("FontSize", false, size.ToString());
            }

        } // FontSize


        [Browsable(false)]
        public System.Drawing.FontFamily FontFace {
            get {
                /// document!=null condition
                if (this.ReadyState != WebBrowserReadyState.Complete)
                    return null;

                IComDocument d = this.Document.DomDocument as IComDocument;
                // Reading the name as a string yields null for any non-string result, and the
                // FontFamily constructor throws ArgumentException for a family not installed on
                // the machine, so both cases return null instead of failing.
                String fs = d.GetNamedValue("FontName") as String;
                if (fs == null) return null;
                try {
                    return new FontFamily(fs);
                } catch (ArgumentException) {
                    return null;
                }
            }

            set {
                // A null family is ignored rather than clearing the font.
                if (value != null)
                    this.Document.ExecCommand("FontName", false, value.Name);
            }

        } /// FontName

        public bool CanUndo {
            get {

                // False whenever the constructor found no document; otherwise the result of
                // HasPath("Undo") on the cached DOM.
                return (HtmlDom != null &&
                    HtmlDom.HasPath("Undo")) ? true : false;

            } /// get
        } /// CanUndo


        public string ComputeMd5(string text) {
            // The hash covers the UTF-16 (Encoding.Unicode) bytes of text, so the same characters
            // hashed as UTF-8 elsewhere give a different digest.
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            try {
                // Convert the input string to a byte array and compute the hash.
                Byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Unicode.GetBytes(text));
                // Return the hexadecimal string.
                string hash = System.BitConverter.ToString(data);
                // BitConverter.ToString yields dash-separated byte pairs such as "AB-CD-...";
                // removing the dashes leaves 32 uppercase hex digits for the 16-byte digest.
                hash = hash.Replace("-", "");
                return hash;

            } catch (Exception ex) {
                // Any failure is shown to the user in a message box and reported to the caller as
                // a null result.
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return null;
            }


        } ///  getMD5Hash


        /// <summary>
        /// Accepts two notations: "#RRGGBB" hex with red in the high byte, or a decimal integer
        /// with red in the low byte. "#FF8000" gives 0xFF8000, so r=255, g=128, b=0; decimal
        /// "32768" is 0x008000, giving r=0, g=128, b=0. Text that is not a number makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        public static System.Drawing.Color ParseColor(string value) {

            int r, g, b;

            if (value.StartsWith("#")) {
                int c = Convert.ToInt32(value.Substring(1), 16);
                r = ((c >> 16) & 255);
                g = ((c >> 8) & 255);
                b = c & 255;
            } else {
                int c = Convert.ToInt32(value);
                r = c & 255;
                g = ((c >> 8) & 255);
                b = ((c >> 16) & 255);
            }
            Color color = Color.FromArgb(r, g, b);
            return color;
        }

        [Browsable(false)]
        public System.Drawing.Color BackgroundColor {

            get {

                // Until the document has finished loading, the getter reports white instead of
                // querying the DOM.
                if (this.ReadyState != WebBrowserReadyState.Complete)
                    return System.Drawing.Color.White;

                IComDocument d = this.Document.DomDocument as IComDocument;
                return HtmlEditor.ParseColor(d.GetNamedValue("BackColor").ToString());
            }
            set {

                // Formats each channel as two uppercase hex digits, e.g. a colour of (255, 128, 0)
                // becomes "#FF8000", which ParseColor reads back to the same channels.
                string color = String.Format("#{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B);
                this.Document.ExecCommand("BackColor", false, color);
            }
        } /// BackColor

        [Browsable(false)]
        public Color ForegroundColor {
            get {
                if (this.ReadyState != WebBrowserReadyState.Complete)
                    return System.Drawing.Color.Black;

                IComDocument d = this.Document.DomDocument as IComDocument;
                string s = d.GetNamedValue("ForeColor").ToString();

                // An empty result would make Convert.ToInt32 in ParseColor throw FormatException,
                // so it maps to black instead.
                if (s == "") return System.Drawing.Color.Black;

                return HtmlEditor.ParseColor(s);
            }
            set {
                // Hex format is #RRGGBB
                string color = String.Format("#{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B);
                this.Document.ExecCommand("ForeColor", false, color);
            }
        } /// ForeColor

        /// -------------------------------------


        public void OnContextMenuShowing(System.Object sender, HtmlElementEventArgs args)
        {
            // Setting ReturnValue to false suppresses the browser's own menu for every
            // right-click, so clicks off a link show no menu at all.
            args.ReturnValue = false;
            HtmlElement e = this.Document.GetElementFromPoint(args.ClientMousePosition);

            /// if client!=null and client is hyperlink
            if (e != null && e.TagName.ToLower() == "a") {

                // A new menu is built on each right-click over a link; the href is stored in the
                // item's Tag so OpenLinkClick can read it back.
                ContextMenuStrip ctrmen = new ContextMenuStrip();

                ToolStripMenuItem tsm = new ToolStripMenuItem();
                tsm.Name = "openLinkMenuItem";
                tsm.Size = new System.Drawing.Size(105, 22);
                tsm.Text = "Open Link";
                tsm.Click +=new System.EventHandler(this.OpenLinkClick);
                string b = e.GetAttribute("href");
                tsm.Tag = b;
                ctrmen.Items.Add(tsm);
                // Shown at the mouse position relative to this control.
                ctrmen.Show(this,args.ClientMousePosition);
            }
        } // e_Context (this, HtmlElementEventArgs e)


        //--------------------------------


        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // The base handler runs first; Escape then cancels and closes the hosting form only
            // when it is a PimObjectForm, and does nothing otherwise.
            base.OnPreviewKeyDown(e);
            PimObjectForm i;

            /// if Escape key pressed
            if (e.KeyCode == Keys.Escape) {
                i = this.FindForm() as PimObjectForm;
                if (i != null) {
                    i.CancelAndClose();
                } /// if

            }
        } // onPressKeyPreview(KeyEvent e)

        // ----------------------------------------------------

        public void OpenLinkClick(System.Object sender, EventArgs e)
        {

            ToolStripMenuItem k = sender as ToolStripMenuItem;
            // The sender is the item built in OnContextMenuShowing, whose Tag holds the link's
            // href.
            string s = k.Tag as string;

            ShellUtilities.OpenUrl(s);


        } /// openLinkMenuItemClick

        public string HtmlText {
            get {
                // Reading returns the document's HTML; assigning replaces the whole document.
                return this.DocumentText;
            }
            set {
                this.DocumentText = value;
            }
        }

        // ----------------------------- ON HTML SCRIPT

        public void ApplyTextStyle(ChangeKind style) {
            // Maps ChangeKind onto formatting toggles: Created gives Bold, Modified Italic,
            // Deleted Underline and Renamed StrikeThrough.
            String f = null;
            switch (style) {
                case ChangeKind.Created:
                    f = "Bold";
                    break;
                case ChangeKind.Modified:
                    f = "Italic";
                    break;
                case ChangeKind.Deleted:
                    f = "Underline";
                    break;
                case ChangeKind.Renamed:
                    f = "StrikeThrough";
                    break;
            }
            // The command is sent only when a document exists; the null third argument means the
            // command takes no value.
            if (this.Document != null) {
                Object none = null;
                this.Document.ExecCommand(f, false, none);
            }
        } // TextType(_TEXTTYPE texttype)

        // ------------------------------------------------

        public void SetForeColor(string color) {
            if ( this.Document != null)
                {
                // The colour string goes to the command unchanged, so callers supply a form the
                // browser accepts, such as the "#RRGGBB" text built by ForegroundColor.
                this.Document.ExecCommand("ForeColor", false, color);
            }
        }  /// applyForeColor(strstyle)


        public void SetBackColor(string color) {
            if (this.Document != null) {
                this.Document.ExecCommand("BackColor", false, color);
            }
        }

        // -----------------------------------------------

        public void ApplyJustification(SortOrder2 alignment) {

            String f = null;

            // Mapping from SortOrder2: None centres, Grouped right-aligns, Descending left-aligns,
            // Ascending justifies both margins and Custom sends JustifyNone.
            switch (alignment) {
                case SortOrder2.None:
                    f = "JustifyCenter";
                    break;
                case SortOrder2.Grouped:
                    f = "JustifyRight";
                    break;
                case SortOrder2.Descending:
                    f = "JustifyLeft";
                    break;
                case SortOrder2.Ascending:
                    f = "JustifyFull";
                    break;
                case SortOrder2.Custom:
                    f = "JustifyNone";
                    break;
            }

            if (this.Document != null) {
                Object none = null;
                this.Document.ExecCommand(f, false, none);
            }
        } /// applyParagraphAlignment(_PARAGRAPH paragraphalign)

        public void ApplyIndent(Toggle indent) {
            String command = null;

            // Toggle.Off indents the paragraph and Toggle.On outdents it.
            switch (indent) {
                case Toggle.Off:
                    command = "Indent";
                    break;
                case Toggle.On:
                    command = "Outdent";
                    break;
            }

            if (this.Document != null) {
                Object none = null;
                this.Document.ExecCommand(command, false, none);
            }
        } /// applyIndentation(_INDENTATION indent)

        public void ApplyList(DisplayMode listType) {
            String command = null;

            // Compact starts a numbered list and Expanded a bulleted one.
            switch (listType) {
                case DisplayMode.Compact:
                    command = "InsertOrderedList";
                    break;
                case DisplayMode.Expanded:
                    command = "InsertUnorderedList";
                    break;
            }

            if (this.Document != null) {
                Object none = null;
                this.Document.ExecCommand(command, false, none);
            }
        } ///  applyListStyle(_LIST listtype)

        // -------------------------------------------------

        public void ApplyClipboard(Priority2 action) {
            string s = null;

            // Low cuts, Normal copies and High pastes the selection through the browser's editing
            // commands.
            switch (action) {
                case Priority2.Low:
                    s = "Cut";
                    break;
                case Priority2.Normal:
                    s = "Copy";
                    break;
                case Priority2.High:
                    s = "Paste";
                    break;

            }
            if (this.Document != null) {
                Object none = null;
                this.Document.ExecCommand(s, false, none);
            }
        }

        public void InsertLink() {
            /// Displays a dialog to insert/edit a link
            if (this.Document != null) {
                Object none = null;
                // Passing true as the showUI argument lets the browser display its own dialog for
                // entering the link address.
                this.Document.ExecCommand("CreateLink", true, none);
            }
        }

        // -----------------------------------------------------------

        /// <summary>
        /// Applies a font to a selected text. This function applies font to the edit document.
        /// </summary>
        public void SetFontName(string fontName) {
            if (this.Document != null) {
                this.Document.ExecCommand("FontName", false, fontName);
            }
        }

        public void SetFontSize(int size) {
            if (this.Document != null) {
                // The size is passed as an int, unlike the FontSize property setter, which sends
                // its level as a string.
                this.Document.ExecCommand("FontSize", false, size);
            }
        }

        // ----------------------------------

        public bool IsUndoEnabled() {
            // Unlike CanUndo, this and the following queries have no document or ready-state
            // check, so call them only once Document is loaded.
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Undo");
        }

        public bool CanRedo() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Redo");
        }

        // -------------------------

        public bool CanCut() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Cut");
        }

        public bool CanCopy() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Copy");
        }

        public bool CanPaste() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Paste");
        }

        public bool CanDelete() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasPath("Delete");
        }

        // -------------------------

        public bool IsJustifiedLeft() {
            // These state queries pass the same command names that ApplyJustification,
            // ApplyTextStyle and ApplyList send, so each pairs with one of those actions.
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("JustifyLeft");
        }

        public bool IsJustifiedRight() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("JustifyRight");
        }

        public bool IsJustifiedCenter() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("JustifyCenter");
        }

        public bool IsJustifiedFull() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("JustifyFull");
        }

        /// -----------------------

        public bool IsBold() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("Bold");
        }

        public bool IsItalic() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("Italic");
        }

        public bool IsUnderlined() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("Underline");
        }

        public bool IsStrikeThrough() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("StrikeThrough");
        }

        // -------------------------------

        public bool IsOrderedList() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("InsertOrderedList");
        }

        public bool IsUnorderedList() {
            IComDocument d = this.Document.DomDocument as IComDocument;
            return d.HasTitle("InsertUnorderedList");
        }

        #region --- Autogenerated

        /// <summary>
        /// Builds LinkMenu with its single OpenLinkItem, owned by the Components container so that
        /// disposing the container also disposes the menu.
        /// </summary>
        public void InitializeComponent() {
            this.Components = new System.ComponentModel.Container();
            this.LinkMenu = new System.Windows.Forms.ContextMenuStrip(this.Components);
            this.OpenLinkItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LinkMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.LinkMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenLinkItem});
            this.LinkMenu.Name = "contextMenuStrip1";
            this.LinkMenu.Size = new System.Drawing.Size(122, 26);
            // 
            // openLinkMenuItem
            // 
            this.OpenLinkItem.Name = "openLinkMenuItem";
            this.OpenLinkItem.Size = new System.Drawing.Size(121, 22);
            this.OpenLinkItem.Text = "Open Link";
            this.LinkMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    } // class HtmlEditor
} // namespace
