/*
 * File selector used as the editor for a file cell on a form. Detach shows the record's stored
 * file name and turns off use of the file path, while Attach does nothing.
 */
namespace Zalvifen {
  using System.Windows.Forms;

  public class FileCellEditor : FileSelectorControl, IPanelHost, IExtendedPanelHost {
    public FormDesignControl cform;
    public FileNode fileCell;

    public FileCellEditor(FormDesignControl cform, FileNode fileCell) {
      this.cform = cform;
      this.fileCell = fileCell;
    }

    public void Detach(DomainObject record) {
      DisplayedFileName = (string) record.GetValueOf(fileCell.FileName);
      UseFilePath = false;
    }

    public void Attach(DomainObject record) { }
  }
}
