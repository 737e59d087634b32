using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Filter row that keeps the items filed in one folder, picked through the folder finder.
	/// With IncludeSubfolders checked the folder's whole subtree counts.
	/// </summary>
	public class FolderConstraintControl : SelectableControlBase
	{
		public LookupControl FolderLookup;
		public CheckBox IncludeSubfolders;
		public Entity Context = null;

		public FolderConstraintControl()
		{
			FolderLookup = new LookupControl();
			IncludeSubfolders = new CheckBox();
			this.SuspendLayout();
			FolderLookup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			FolderLookup.Location = new Point(15, 2);
			FolderLookup.Name = "folderLookup";
			FolderLookup.Size = new Size(241, 21);
			FolderLookup.TabIndex = 0;
			FolderLookup.Selecting += new LookupEventHandler(this.SelectFolder);
			IncludeSubfolders.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			IncludeSubfolders.Location = new Point(260, 2);
			IncludeSubfolders.Name = "includeSubfolders";
			IncludeSubfolders.Size = new Size(140, 21);
			IncludeSubfolders.TabIndex = 1;
			IncludeSubfolders.Text = "Include subfolders";
			this.Controls.Add(FolderLookup);
			this.Controls.Add(IncludeSubfolders);
			this.Name = "FolderConstraintControl";
			this.Size = new Size(405, 25);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The filter CheckFoldersStep.ApplyFilter reads back: a FolderItem for a subtree, else a
		/// value list on itembase.folders. Null while no folder is picked.
		/// </summary>
		public override IFolderController Painter
		{
			get
			{
				RecordReference folder = FolderLookup.Value;
				if (folder == null || EntityKey.AreEqual(folder.RecordValue, null)) return null;
				if (IncludeSubfolders.Checked) return new FolderItem(folder.RecordValue);
				return new ValueListExpression(new AttributePath(Context, "itembase", new string[] { "folders" }), new object[] { folder.RecordValue });
			}
		}

		public void SelectFolder(AttributeDef attribute, ClosingArgs args)
		{
			FolderFinderForm finder = new FolderFinderForm();
			finder.SelectFolder(args, new IFolderController[0]);
		}
	}
}
