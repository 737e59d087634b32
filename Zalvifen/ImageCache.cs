/*
 * Caches one icon image per entity in a list, matched by entity Id.
 */
using System.Collections;
using System.Drawing;

namespace Zalvifen
{
	#region ImageCache
	public class ImageCache
	{
		#region Constructors

		public ImageCache() {}
		#endregion

		public System.Collections.ArrayList Items = new System.Collections.ArrayList();

		#region Indexors
		public Image this[ Entity entity ]
		{
			get
			{
				foreach( EntityIcon icon in Items )
					if( icon.EntityValue.Id == entity.Id ) return icon.Image;
				// Only entities with a registry entry get a cached icon; the rest return null and
				// are looked up again on each request.
				if( ShellUtilities.Registry[entity] != null )
				{
					EntityIcon icon = new EntityIcon( entity );
					Items.Add(icon);
					return icon.Image;
				}
				else
					return null;
			}
		}
		[ System.Runtime.CompilerServices.SpecialName ]
		public Image GetImage(Entity entity, int width, int height)
		{
			Image image = this[entity];
			// Each call returns a new bitmap scaled to the requested size.
			return (image == null) ? null : new Bitmap(image, new Size(width, height));
		}
		#endregion
	}
	#endregion
}
