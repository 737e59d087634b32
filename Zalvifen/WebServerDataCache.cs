/*
 * A metadata store tied to a web server name. Clone builds a new store carrying only that name.
 * CreateSection makes an HtmlPageEntry for "htmlsection" and leaves every other type to
 * ReportSection.CreateSection.
 */
using System;

namespace Zalvifen
{
	public class WebServerDataCache : MetadataStore
	{
		#region Construction

		public WebServerDataCache(String webServer)
		{
			WebServer = webServer;
		}

		#endregion

		#region Public Members

		public string WebServer;


		#endregion

		#region Overrides

		public override MetadataStore Clone()
		{
			WebServerDataCache bc =new WebServerDataCache( WebServer);
			return bc;
		}

		public override ReportSection CreateSection(Guid id, string type)
		{
			switch(type)
			{
				case "htmlsection":
					return new HtmlPageEntry(id, this);

				default:
					return ReportSection.CreateSection(id, type, this);
			} 
		}
		#endregion
	}
}
