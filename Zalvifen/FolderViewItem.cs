using System.Windows.Forms;

using Zalvifen;

namespace Zalvifen
{
	/// <summary>
	/// A history entry that holds the folder state at the time it was created, so the view can be
	/// rebuilt later.
	/// </summary>
	public class FolderViewItem : IEditorProvider
	{
		
		public LinkedEntity Context;
		public EntityKey Node;
		public string Name;

		/// <summary>
		/// Need to save the current status in a temp class. 
		/// </summary>
		/// <param name="folderView"></param>
		public FolderViewItem(FolderView folderView)
		{
			// The context is always the root items, whatever context the folder view had.
			Context = AppConstants.RootItems;
			Node = folderView.folderTree.Folder;
			Name = folderView.folderName;
		}

		public override string ToString()
		{
			return Name;
		}

		public IEditorView GetEditor()
		{
			return new FolderView(Context, Node);
		}
	}
}
