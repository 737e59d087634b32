using System;
using System.IO;

namespace Zalvifen
{
	public class SettingsLoader : MetadataStore
	{
		public SettingsLoader()
		{
		}

		public void LoadFromFolder(string folder)
		{
			// Only the fixed relative file data\system.dat is read; if it is missing the store is
			// left as is.
			string path = Path.Combine(folder, "data\\system.dat");
			if (File.Exists(path))
			{
				using (FileStream fs = File.Open(path, FileMode.Open))
				{
					string s = PayloadCodec.DecodeStream(fs);
					XmlStringReader r = new XmlStringReader(s);
					this.ReindexModels(XmlStringReader.ToXmlReader(r));
				}
			}
		}

		/// <summary>
		/// The clone is a fresh, empty loader; loaded models are not carried over.
		/// </summary>
		public override MetadataStore Clone()
		{
			SettingsLoader c = new SettingsLoader();
			return c;
		}

		public override ReportSection CreateSection(Guid id, string kind)
		{
			switch (kind)
			{
				// Only "htmlsection" is handled here; other kinds go to the shared factory.
				case "htmlsection":
					return new HtmlPageHandler(id, this);
			}
			return ReportSection.CreateSection(id, kind, this);
		}
	}
}
