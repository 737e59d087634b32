/*
 * Abstract entity base exposing a type name and a sort order that Order reads and writes.
 */
using System.Data.Common;



namespace Zalvifen
{
    public abstract class EntityBase
    {
        //不同客户端需要重新实现这里
        public abstract string TypeName
        {
            get;
        }

        public int SortOrder = 0;
        protected EntityBase() { }
        public int Order { get { return SortOrder; } set { SortOrder = value; } }

    }

}
