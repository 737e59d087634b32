/*
 * Modal folder picker. SelectFolder hides the New button, docks a fresh FolderBrowser into the
 * work panel and shows the dialog. OK or a double-click on a tree node closes it with OK, after
 * which args gets Cancel false and SelectedFolder as its Result.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
public partial class FolderFinderForm: Form {
    public FolderBrowser FolderTree = null;
    
    public FolderFinderForm() {
        InitializeComponent();
        BackColor = PimSettingsStore.DefaultBackColor;
        Font = PimSettingsStore.PimFont;
    }
    
    public void SelectFolder(ClosingArgs args, params IFolderController[] controllers) {
        NewButton.Visible = false;
        FolderTree = new FolderBrowser();
        FolderTree.Tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(OnTreeNodeDoubleClick);
        ShellUtilities.DockControl(
            WorkPanel, FolderTree,"folderList",1
            );
        
        // SelectedFolder is read here while FolderTree still exists, because the tree is disposed
        // just below.
        if (ShowDialog() == DialogResult.OK) {
            args.Cancel = false;
            args.Result = SelectedFolder;
        }

		FolderTree.Dispose();
    }
	
	public void OnTreeNodeDoubleClick(object sender,TreeNodeMouseClickEventArgs e) {	
			DialogResult = DialogResult.OK;
	}
	
	public RecordReference SelectedFolder { get {
		// Null unless the dialog ended with OK. With no selected record it returns a reference to
		// a null object.
		if (DialogResult != DialogResult.OK) return null;			
		else if (EntityKey.AreEqual(FolderTree.SelectedRecord,null)) return new RecordReference((DomainObject)null);
        else return new RecordReference(FolderTree.SelectedRecord,FolderTree.SelectedNode.Text);
    } }

    public void OnOkClick(object sender, EventArgs e) {
        DialogResult = DialogResult.OK;
    }

    public void OnNewClick(object sender, EventArgs e) {

    }

    public void OnCancelClick(object sender, EventArgs e) {
        DialogResult = DialogResult.Cancel;
    }
}
}
