/*
 * Produces folder-constraint filter controls and rebuilds them from existing filters. Matches
 * accepts a controller only if it is a ValueListExpression or a FolderItem. ApplyFilter turns a
 * ValueListExpression into a single-folder control with subfolders unchecked, and a FolderItem
 * into a control with subfolders checked. Every control, new or rebuilt, is named from this
 * instance's Counter.
 */
using System;

namespace Zalvifen
{
	/// <summary>
	/// Filter source that produces folder constraint controls.
	/// </summary>
	public class CheckFoldersStep : IFilterSource
    {
        public CheckFoldersStep(Entity entity)
        {
            Entity = entity;
        }


        public Entity Entity;

        public System.String Caption = "Check Folders";
        public System.String Title
        {
            get
            {
                return Caption;
            }
            set
            {
                Caption = value;
            }
        }
        /// <summary>
        /// The filter text is whatever Title holds, which is "Check Folders" until changed.
        /// </summary>
        string IFilterSource.FilterText { get { return Title; } }
        public int Counter = 0;


        /// <summary>
        /// Creates a new folder constraint control.
        /// </summary>
        /// <returns>A blank control instance.</returns>
        public SelectableControlBase CreateFilter()
        {
            FolderConstraintControl temp = new FolderConstraintControl();
            temp.Context = this.Entity;
            // Counter post-increments, so names run fc0, fc1, fc2, and so on. The count is kept
            // per instance, so two steps can hand out the same name.
            temp.Name = "fc" + (Counter++);
            return temp;
        }

        public bool Matches(IFolderController controller)
        {

            ValueListExpression fa = controller as ValueListExpression;
            FolderItem fb = controller as FolderItem;
            // These are the two controller kinds that ApplyFilter can rebuild; any other
            // controller gives false.
            if ((fa != null) || (fb != null)) return true;
            return false;
        }

        /// <summary>
        /// Creates a control initialized from the given filter.
        /// </summary>
        /// <param name="controller">The filter with which to initialize the control</param>
        /// <returns>The initialized control</returns>
        public SelectableControlBase ApplyFilter(IFolderController controller)
        {
            FolderConstraintControl cc = CreateFilter() as FolderConstraintControl;
            ValueListExpression f1 = controller as ValueListExpression;
            FolderItem f2 = controller as FolderItem;
            // The else branch reads f2, so callers should pass only controllers that Matches
            // accepts.
            if (f1 != null)
            {
                // The folder key is taken from the first entry of the value list.
                AttributeValue2 tv = f1.ValueExprList[0] as AttributeValue2;
                cc.FolderLookup.Value = new RecordReference(tv.Value as EntityKey);
                cc.IncludeSubfolders.Checked = false;
            }
            else
            {
                cc.FolderLookup.Value = new RecordReference(f2.Folder);
                cc.IncludeSubfolders.Checked = true;
            }
            return cc;
        }

    }
}
