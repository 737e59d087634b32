using System.Drawing;

namespace Zalvifen
{
    /// <summary>
    /// 打包站点对象生成的图像格式和实体类型
    /// </summary>
    public class EntityIcon
    {
        /// <summary>
        /// 图象
        /// </summary>
        public Image Picture;

        /// <summary>
        /// 实体类型
        /// </summary>
        public Entity Entity;
        
        /// <summary>
        /// Picture stays null when the registry has no icon. Otherwise it gets the icon with a
        /// shortcut badge drawn in the corner.
        /// </summary>
        public EntityIcon(Entity pimEntity)
        {
            Picture = null;
            Entity = null;
            Entity = pimEntity;
            //指定实体类型图标
            Icon ic = ShellUtilities.Registry[pimEntity];
            if (ic != null)
                Picture = ButtonPainter.DrawCornerBadge(ic.ToBitmap(), Zalvifen.Pim.Properties.Resources.Shortcut);
            else
                Picture = null;
        }

        public EntityIcon(Entity pimEntity, int width, int height)
        {
            Picture = null;
            Entity = null;
            Entity = pimEntity;
            //指定实体类型图标
            Icon ic = ShellUtilities.Registry.GetIcon(pimEntity, width, height);
            if (ic != null)
                Picture = ButtonPainter.DrawCornerBadge(ic.ToBitmap(), Zalvifen.Pim.Properties.Resources.Shortcut);
            else
                Picture = null;
        }

        /// <summary>
        /// 应用实体类型和实体图标对应的GFC图象
        /// </summary>
        public Image Image
        {
            get { return Picture; }
        }

        /// <summary>
        /// 获取实体类型实例
        /// </summary>
        public Entity EntityValue
        {
            get { return Entity; }
        }          
    }
}
