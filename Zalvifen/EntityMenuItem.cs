/*
 * Menu item that shows an entity's display text and an image, and keeps the entity so a click
 * handler can read it back.
 */
namespace Zalvifen {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  internal class EntityMenuItem : ToolStripMenuItem {
    public Entity entity;

    public EntityMenuItem(Entity entity, Image image, EventHandler onClick):
      base(entity.DisplayText, image, onClick) {
      this.entity = entity;
      // Images keep their own size and are not scaled to fit the menu.
      ImageScaling = ToolStripItemImageScaling.None;
    }

    public Entity Entity {
      get { return entity; }
    }
  }
}
