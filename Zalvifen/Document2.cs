using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace Zalvifen
{
	/// <summary>
	/// Carries the control a drag started from, the key of the folder it started in and the folder
	/// entries moved in that one drag.
	/// </summary>
	public class Document2
	{
		public Control DragFrom;
		public EntityKey HostFolder;
		public ArrayList Entries=new ArrayList();
		public Document2( EntityKey hostfolder,Control dragfrom)
		{
			HostFolder=hostfolder;
			DragFrom=dragfrom;
		}
		public Control DragSource{get{return DragFrom;}}

		public EntityKey Host{get{return HostFolder;}}
		public EntityKey SourceFolder{get{return HostFolder;}}
		public ArrayList Items{get{return Entries;}}

		/// <summary>
		/// Wraps the pair in a FolderEntry and appends it; the same pair added twice is stored
		/// twice.
		/// </summary>
		public void AddItem(EntityKey from, EntityKey to,bool isSameContainer) // add item
		{
			FolderEntry item=new FolderEntry(from,to,isSameContainer);
			Entries.Add(item);
		}
		public void AddEntry(FolderEntry folderEntry)
		{
			Entries.Add(folderEntry);
		}
	}
}
