/*
 * Event data carrying two entities, both null until set; First and Second read and write the
 * public FirstEntity and SecondEntity fields.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen 
{
    #region EntityPairEventArgs

    public class EntityPairEventArgs : EventArgs
    {
        public Entity FirstEntity = null;
        public Entity SecondEntity = null;

        public EntityPairEventArgs() { }

        public Entity First
        {
            get 
            {
                return FirstEntity;
            }
            set
            {
                FirstEntity = value;
            }
        }

        public Entity Second
        {
            get 
            {
                return SecondEntity;
            }
            set 
            {
                SecondEntity = value;
            }
        }
    }
    #endregion
}
