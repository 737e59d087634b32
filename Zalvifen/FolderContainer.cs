/*
 * Holds relationship ids that belong to one parent attribute id, and resolves that parent through
 * the shared metadata store.
 */
namespace Zalvifen
{
	using System;
	using System.Security.Cryptography;
	using System.Runtime.InteropServices;
	using System.Data.SqlClient;
	using System.Xml.Serialization;
	using Systr = System.Text.RegularExpressions;
	using System.Drawing.Imaging;
	
	
	using System.Windows.Forms;
	public class FolderContainer:IdCollection {
		public Guid ParentId = Guid.Empty;
		public FolderContainer(Guid parent, MetadataStore cache):base(cache) {
			ParentId = parent;
		}
		/// <summary>
		/// Fetched from the store on every read; this object keeps only the id.
		/// </summary>
		public AttributeDef ParentFolder { get {return cache.FetchAttribute(ParentId);} }
		public new Relationship this[int index] { get { return GetItem(index); } }
		public virtual void ApplyItem(Relationship relationship) {
			AddId(relationship.Id);
		}
	}
}
