/*
 * Binds a file selector to a file node of a form and moves a file path between a domain object and
 * the selector. Detach loads the path from the object's member named by fileCellRef.FileName and
 * clears ShowFileNameOnly. Attach writes file fields back only while that flag is set and then
 * clears it, so a repeated Attach does nothing until the flag is set again.
 */
using System;

namespace Zalvifen
{
    public class FileCellBinding : FileSelectorControl2, IPanelHost, IExtendedPanelHost
	{
        public FormControl FileForm;
        public FileNode fileCellRef;

        //---------------------------------------------------------------------
        // Constructor --------------------------------------------------------
        public FileCellBinding(FormControl cform, FileNode fileCell): base()
		{
            FileForm = cform;
            fileCellRef = fileCell;
		}
        //---------------------------------------------------------------------
        // Detach -------------------------------------------------------------
        public void Detach(DomainObject itemBO)
        {
            FilePath = (String)itemBO.ReadMember(fileCellRef.FileName);
            ShowFileNameOnly = false;
        }
		//---------------------------------------------------------------------
        // Attach -------------------------------------------------------------
        public void Attach(DomainObject itemBO)
		{
            if (ShowFileNameOnly) 
			{
				FileHelper.FillFileFields(itemBO, FilePath, null);
				ShowFileNameOnly = false;
			}
		}
	}
}
