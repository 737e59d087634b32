using System;
using System.IO;
using System.Web;

namespace Zalvifen 
{
    #region HtmlPageHandler
    public class HtmlPageHandler : WebBrowserField
    {
        public HtmlPageHandler(Guid id, MetadataStore cache) : base(id, cache) { }

        public override void ConfigureQuery(QueryPlan plan)
        {
            // On htmlpage queries, the index page and the mimes collection are loaded, as
            // HtmlPageEntry does.
            if (plan.Definition.LogicalName == "htmlpage")
            {
                plan.Context.EnsureNamedChild("indexpage");
                plan.Context.EnsureNamedChildWithOptions("mimes", 15);
            }
        }  

        public override void OnBind(FormControl control, DomainObject page)
        {
            // Newly created pages, and pages saved with no index page (typed in, not captured),
            // have nothing to unpack. Existing pages are written to a new folder under %temp% that
            // has a random name.
            if (page.IsCreated || page.Fields["indexpage"] == null)
                return;
            // Mono: environment variables are case-sensitive and Linux sets no "temp"; Windows
            // still reads that variable, the user's temp folder, which GetTempPath gives elsewhere.
            string tempPath = Environment.GetEnvironmentVariable("temp") ?? Path.GetTempPath();
            string folder = Path.Combine( tempPath, Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);

            foreach (DomainObject eMime in page.Collections["mimes"])
            {
                if (eMime["content"] == null)
                    continue;
                // A filename that resolves outside the folder, or is null, is skipped.
                string fileName = ResolveInFolder(folder, eMime["filename"] as string);
                if (fileName == null)
                    continue;
                FileStream stream = new FileStream(fileName, FileMode.Create);
                // Mimes marked with UTF-8 encoding are written as UTF-8 text. All other mimes are
                // written as raw bytes.
                if (DataTypeUtil.CastTo<string>(eMime["contentencoding"]) == ValueCodec.Utf8.WebName)
                {
                    string text = ValueCodec.BytesToString(eMime["content"] as byte[]);
                    TextWriter writer = new StreamWriter(stream, ValueCodec.Utf8);
                    writer.Write(text);
                    writer.Close();
                }
                else
                {
                    BinaryWriter binaryWriter = new BinaryWriter(stream);
                    binaryWriter.Write(eMime["content"] as byte[]);
                    binaryWriter.Close();
                }
                stream.Close();
            }

            // Nothing is shown if the index page's filename falls outside the folder.
            string indexFile = ResolveInFolder( folder ,page.Fields["indexpage"]["filename"] as string);
            if (indexFile == null)
                return;
            Navigate(control, indexFile);
        }

        private static string ResolveInFolder(string folder, string fileName)
        {
            // Adding the trailing separator stops a sibling folder from passing the prefix check.
            // Without it, "C:\t\abc2\x" would pass as inside "C:\t\abc".
            if (fileName == null)
                return null;
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(root, fileName));
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
        }
    }
    #endregion
}
