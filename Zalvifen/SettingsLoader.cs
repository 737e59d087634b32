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
			// Only the fixed relative files data\system.dat (the models) and data\user.dat (the
			// "form" store: the views as they were last saved) are read; a missing one is skipped.
			foreach (string file in new string[] { "data\\system.dat", "data\\user.dat" })
			{
				string path = Path.Combine(folder, file);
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
