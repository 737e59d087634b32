/*
 * Looks up an entity's icon through its data view in the active entity info, optionally producing
 * a resized copy.
 */
namespace Zalvifen
{
    using System.Drawing;
    using System.Resources;



    public class IconLookup
    {
		//constructor----
		public IconLookup()
		{
		}  
		//fields--------
		[System.Runtime.CompilerServices.IndexerName("EntityIcon")]
		public Icon this[Entity entity]
		{
			get {
				ViewDefinition view = AppConstants.ActiveEntityInfo.DataViews[entity];
				return view == null ? null : view.IconImage;
			}
		}
		//---------------
		public Icon GetIcon(Entity entity, int width, int height)
		{
			Icon icon = this[entity];
			// A missing icon stays null; otherwise a new Icon of the requested size is built from
			// the stored one.
			return icon == null ? icon : new Icon(icon, new Size(width, height));
		}
	}
}
