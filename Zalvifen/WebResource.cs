namespace Zalvifen {
	/// <summary>
	/// Typed wrapper over a domain object of type "htmlmime": one stored file of a saved web page
	/// (HtmlPage.Mimes), the index page among them.
	/// </summary>
	public class WebResource : IFolderSource {

		public DomainObject Wrapped = null;

		public WebResource(DomainObject wbo) {
			Wrapped = wbo;
		}

		/// <summary>
		/// Both conversions map null to null.
		/// </summary>
		public static WebResource FromBag(DomainObject item) {
			return item != null ? new WebResource(item) : null;
		}

		public static DomainObject ToBag(WebResource item) {
			return item != null ? item.Wrapped : null;
		}
	}
}
