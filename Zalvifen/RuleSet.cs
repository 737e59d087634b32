using System;

namespace Zalvifen
{
    /// <summary>
    /// 规则集
    /// </summary>
    public class RuleSet:IFolderSource
    {
        /// <summary>
        /// 规则集的业务对象
        /// </summary>
        public DomainObject Source = null;

        public RuleSet(DomainObject wbo)
        {
            // Wraps an existing ruleset object. Null is not checked here.
            Source = wbo;
        }

        public static EntityKey ToKey(RuleSet ruleSet)
        {
            return DomainObject.GetId(ruleSet != null ? ruleSet.Source : null);
        }

        public static DomainObject ToBusinessObject(RuleSet ruleSet)
        {
            return ruleSet != null ? ruleSet.Source : null;
        }

        public static RuleSet FromBusinessObject(DomainObject businessObject)
        {
            return businessObject != null ? new RuleSet(businessObject) : null;
        }

        public RuleSet(ModelWorkspace ws)
        {
            Source = null;

            // Creates a new object of the "ruleset" entity in the workspace.
            Source = ws.CreateNew(ws.Model.Entities["ruleset"]);
        }
        /// <summary>
        /// 创建规则集
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="targetEntity">目标实体</param>
        /// <param name="rulesetName">规则名称</param>
        /// <param name="eventType">事件类型</param>
        public RuleSet(ModelWorkspace ws, Entity targetEntity, string rulesetName, string eventType)
            : this(ws)
        {
            this.RulesetName = rulesetName;
            TargetEntity = targetEntity;            
            this.EventType = eventType;
        }

        /// <summary>
        /// 规则集的名称
        /// </summary>
        public virtual string RulesetName
        {
            get { return (string)Source["rulesetname"]; }
            set { Source["rulesetname"] = value; }
        }

        public virtual string Description
        {
            get { return (string)Source["description"]; }
            set { Source["description"] = value; }
        }
        /// <summary>
        /// 规则类型，暂时没有意义
        /// </summary>
        public virtual string RuleType
        {
            get { return (string)Source["ruletype"]; }
            set { Source["ruletype"] = value; }
        }
        /// <summary>
        /// 规则集的事件类型
        /// 规则在何时触发，即规则集的事件类型，例如：添加前添加后，修改前修改后，删除前删除后，还有一个是在系统启动延迟加载时触发运行此规则集的运行
        /// </summary>
        public virtual string EventType
        {
            get { return (string)Source["eventtype"]; }
            set { Source["eventtype"] = value; }
        }
        /// <summary>
        /// 获取规则集中包含的规则
        /// </summary>
        public CollectionWrapper3 Rules
        {
            get { return CollectionWrapper3.FromCollection((RemoteAssociateCollection)Source.Collections["rules"]); }
        }

        /// <summary>
        /// 规则集的id
        /// </summary>
        public Guid Id
        {
            get { return Source.Uuid; }
        }
        /// <summary>
        /// 规则集的实体id
        /// </summary>
        public string TypeName
        {
            get { return Source.DebugText; }
        }
        /// <summary>
        /// 规则集的实体名称
        /// </summary>
        public string ObjectName
        {
            get { return Source.FullText; }
        }
 
        /// <summary>
        /// Rule sets are equal when their ids are equal. GetHashCode uses the same id, so hashing
        /// stays consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is RuleSet && ((RuleSet)obj).Id == this.Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public DomainObject BusinessObject
        {
            get { return Source; }
        }

        public object this[string name]
        {
            get { return Source[name]; }
            set { Source[name] = value; } 
        }

        /// <summary>
        /// 规则集的目标实体
        /// </summary>
        public Entity TargetEntity
        {
            get { 
                 MetadataStore store = BusinessObject.Schema.Cache;
                    return store.FetchEntity(BusinessObject.Fields["entity"].Uuid);
               }
            set
            { 
                MetadataStore store = BusinessObject.Schema.Cache;
                    // Stored as a key to the "entity" entity of model "model", using the target's
                    // id.
                    EntityKey key = new EntityKey(store.GetModelByName("model").Entities["entity"], value.Id);
                    
                    BusinessObject["entity"] = key;
            }
        }
        /// <summary>
        /// 向规则集添加规则
        /// </summary>
        public BusinessRule AddRule(string ruleName)
        {
            // The new rule gets the current max depth as its order. It is created through
            // GetFirst, which adds a new member.
            int priority =  Rules.GetMaxDepth();
            BusinessRule retRule = Rules.GetFirst();
            retRule.RuleName = ruleName;
            retRule.Order = priority;
            return retRule;
        }
    }
}
