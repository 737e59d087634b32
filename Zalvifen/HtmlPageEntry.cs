/*
 * Displays an "htmlpage" record in a browser field. ConfigureQuery asks the plan for the
 * "indexpage" and "mimes" children. OnBind writes each mime part into a new folder under the temp
 * directory, named with a fresh GUID, and then navigates to the index page's file there. Parts
 * without content or without a string filename are skipped, and so are names that resolve outside
 * that folder.
 */
using System;
using System.IO;

namespace Zalvifen
{
	public class HtmlPageEntry : WebBrowserField
	{
		public HtmlPageEntry(Guid id, MetadataStore cache) : base(id, cache) { }

		public override void ConfigureQuery(QueryPlan plan) {
			if (plan.Definition.LogicalName == "htmlpage") {
				plan.Context.EnsureNamedChild("indexpage");
				plan.Context.EnsureNamedChildWithOptions("mimes", 15);
			}
		}

		public override void OnBind(FormControl control, DomainObject item) {
			if (item.IsCreated) return;

			// Create source temporary folder.
			string tempPath = System.Environment.GetEnvironmentVariable("temp");
			string folder = Path.Combine(tempPath, System.Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);

			foreach (DomainObject mime in item.Collections["mimes"]) {
				if (mime["content"] == null || !(mime["filename"] is string)) continue;

				string path = Path.Combine(folder, mime["filename"] as string);
				if (!IsInsideFolder(folder, path)) continue;

				FileStream stream = new FileStream(path, FileMode.Create);

				// Parts tagged with UTF-8's web name are decoded and written back as UTF-8 text;
				// every other part is written as raw bytes.
				if (DataTypeUtil.CastTo<string>(mime["contentencoding"]) == ValueCodec.Utf8.WebName) {
					string text = ValueCodec.BytesToString(mime["content"] as byte[]);
					TextWriter writer = new StreamWriter(stream, ValueCodec.Utf8);
					writer.Write(text);
					writer.Close();
				}
				else {
					BinaryWriter writer = new BinaryWriter(stream);
					writer.Write(mime["content"] as byte[]);
					writer.Close();
				}

				stream.Close();
			}

			// Generate name of indexpage.
			string indexPath = Path.Combine(folder, item.Fields["indexpage"]["filename"] as string);
			if (!IsInsideFolder(folder, indexPath)) return;

			// Display HTML doc.
			Navigate(control, indexPath);
		}

		private static bool IsInsideFolder(string folder, string path) {
			// The trailing separator keeps a sibling folder such as C:\t\ab2 from passing as
			// C:\t\ab. A filename like ..\x.htm resolves to C:\t\x.htm and fails the check.
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
	}
}
