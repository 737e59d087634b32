/*
 * Display entry for a workspace tree, filled from a ModelWorkspace in the constructor and
 * otherwise a set of plain get/set properties. For an item, Item is the key, Folder is the id of
 * its toitem field, and the title and icon come from that field's object. For a folder, Folder is
 * the key, Item stays null, the title is the workspace entry's text and the icon is a copy of a
 * bundled resource.
 */
namespace Zalvifen
{
    public class WorkspaceItem
    {
        public const int IconSize = 16;
        public EntityKey FolderValue;
        public EntityKey ItemValue;
        public string TitleValue;
        public System.Drawing.Image IconValue;
        public bool IsFolderValue;

        public WorkspaceItem(ModelWorkspace ws, EntityKey item, bool isFolder)
        {
            FolderValue = null;
            ItemValue = null;
            IsFolderValue = false;

            if (!isFolder)
            {
                Item = item;
                Folder = DomainObject.GetId(ws[item].Fields["toitem"]);
                Title = ws[item].Fields["toitem"].Fields["object"].ToString();
                // Icons are requested at IconSize, 16 by 16 pixels.
                Icon = ShellUtilities.Broker.GetImage(ws[item].Fields["toitem"].Fields["object"].Schema, IconSize, IconSize);
            }
            else
            {
                Item = null;
                Folder = item;
                Title = ws[item].ToString();
                // A new Bitmap is made from the resource image, so each entry owns its own copy.
                Icon = new System.Drawing.Bitmap(Zalvifen.Pim.Properties.Resources.pimico);

            }

            IsFolder = isFolder;
        }

        public EntityKey Folder
        {
            get
            {
                return FolderValue;
            }
            set
            {
                FolderValue = value;
            }
        }

        public EntityKey Item
        {
            get
            {
                return ItemValue;
            }
            set
            {
                ItemValue = value;
            }
        }

        public string Title
        {
            get
            {
                return TitleValue;
            }
            set
            {
                TitleValue = value;
            }
        }

        public System.Drawing.Image Icon
        {
            get
            {
                return IconValue;
            }
            set
            {
                IconValue = value;
            }
        }

        public bool IsFolder
        {
            get
            {
                return IsFolderValue;
            }
            set
            {
                IsFolderValue = value;
            }
        }

    }
}
