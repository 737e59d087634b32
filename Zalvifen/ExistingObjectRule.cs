using System.Xml;

namespace Zalvifen
{
    /// <summary>
    /// 表达对象是否存在的条件验证方法
    /// </summary>
    public class ExistingObjectRule : Criterion
    {
        public ExistingObjectRule(XmlReader xmlreader, MetadataStore cache) : base(xmlreader, cache) { }

        public ExistingObjectRule(ITerm arg) : base(arg) { }

        public override string KindName
        {
            get { return "isexisting"; }
        }

        /// <summary>
        /// 指定的实体有id存在返回true，否则返回false
        /// </summary>
        public override bool CanOpen(DomainObject item)
        {
            EntityKey participated = DataTypeUtil.ToEntityKey(Argument.GetValue(item));
            return (!EntityKey.AreEqual(participated,null) && item.Session[participated].IsLoadedOrModified);
        }

        /// <summary>
        /// Evaluated in memory only. It needs no join and adds no SQL.
        /// </summary>
        public override bool RequiresJoin
        {
            get { return false; }
        }

        public override void Bind(IStringFormatter formatter, QueryPlan plan)
        {
        }
    }
}
