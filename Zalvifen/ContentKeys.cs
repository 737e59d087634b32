/*
 * String constants for three content keys, "identity", "url" and "file".
 */
using System.Windows.Forms;

namespace Zalvifen
{
	public class ContentKeys
	{
		public const string IdentityKey = "identity";
		public const string UrlKey = "url";
		public const string FileKey = "file";

		public ContentKeys()
		{
		}

	}
}
