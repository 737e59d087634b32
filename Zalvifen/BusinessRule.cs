/*
 * Wraps one rule record (a DomainObject) so callers can read and write its fields through typed
 * properties instead of string keys. The wrapper holds no data of its own: every property, the
 * indexer and both collections read or write the wrapped record, so changes show at once in any
 * other holder of that record. The static helpers convert between wrapper and record and pass null
 * through, and equality follows the record's Uuid.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace Zalvifen
{
    public class BusinessRule : IFolderSource
    {   
        /// <summary>
        /// Builds a fresh record of the model's "rule" entity in the given workspace and wraps it.
        /// </summary>
        public BusinessRule(ModelWorkspace ws)
        {
            BusinessObject = ws.CreateNew(ws.Model.Entities["rule"]);
        }
        
        /// <summary>
        /// The wrapped record and the only state of the wrapper; every member below reads or writes
        /// it.
        /// </summary>
        public DomainObject BusinessObject = null;
        public BusinessRule(DomainObject wbo)
        {
            BusinessObject = wbo;
        }  

        /// <summary>
        /// Null-safe: a null rule passes null on to DomainObject.GetId rather than throwing here.
        /// </summary>
        public static EntityKey ToBoundObject(BusinessRule rule)
        {
            return DomainObject.GetId(rule != null ? rule.BusinessObject : null);
        }

        /// <summary>
        /// Null in gives null out, so this and FromRecord round-trip a missing rule without checks.
        /// </summary>
        public static DomainObject ToRecord(BusinessRule rule)
        {
            return rule != null ? rule.BusinessObject : null;
        }

        public static BusinessRule FromRecord(DomainObject record)
        {
            return record != null ? new BusinessRule(record) : null;
        }

        public virtual string RuleName
        {
            get
            {
                return (string)BusinessObject["rulename"];                
            }
            set
            {
                BusinessObject["rulename"] = value;               
            }
        }
        public virtual string Description
        {
            get
            {
                return (string)BusinessObject["description"];
            }
            set
            {
                BusinessObject["description"] = value;
            }
        }
        /// <summary>
        /// The getter unboxes straight to int, so it throws if the stored value is null or of
        /// another numeric type.
        /// </summary>
        public virtual int Order
        {
            get
            {
                return (int)BusinessObject["order"];
            }
            set
            {
                BusinessObject["order"] = value;
            }
        }        
        
        public RuleSet RuleSet
        {
            get
            {
                // The linked rule set is converted through RuleSet's helpers in both directions,
                // so a null rule set is stored as whatever ToBusinessObject returns for null.
                return RuleSet.FromBusinessObject(BusinessObject.Fields["ruleset"]);
            }
            set
            {
                BusinessObject.Fields["ruleset"] = RuleSet.ToBusinessObject(value);
            }
        }

        public EntityCollection4 Conditions
        {
            get
            {
                // A new wrapper is built over the record's "conditions" collection on each read;
                // the cast fails if that collection is not a RemoteAssociateCollection.
                return EntityCollection4.Wrap((RemoteAssociateCollection)BusinessObject.Collections["conditions"]);
            }
        }

        public RecordCollection2 Actions
        {
            get
            {
                return RecordCollection2.FromInnerCollection((RemoteAssociateCollection)BusinessObject.Collections["actions"]);
            }
        }

        public Guid Id
        {
            get { return BusinessObject.Uuid; }
        }

        public string Caption
        {
            get { return BusinessObject.DebugText; }
        }

        public string Code
        {
            get { return BusinessObject.FullText; }
        }

        /// <summary>
        /// Two wrappers are equal when their records share a Uuid, even if they are different
        /// wrapper or record instances.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is BusinessRule &&  ((BusinessRule)obj).Id == Id;
        }
        
        /// <summary>
        /// Hashes the same Uuid that Equals compares, so equal rules always land in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        public DomainObject Object
        {
            get { return BusinessObject; }
        }

        public object this[string key]
        {
            get
            {
                return BusinessObject[key];
            }
            set
            {
                BusinessObject[key] = value;
            }
        }

        /// <summary>
        /// The next level number is read from Conditions first, then the condition returned by
        /// GetRoot gets the name and that number as its Order.
        /// </summary>
        public ConditionWrapper CreateCondition(string conditionName)
        {
            int order = Conditions.GetNextLevel();
            ConditionWrapper condition = Conditions.GetRoot();
            condition.ConditionName = conditionName;
            condition.Order = order;
            return condition;
        }

        /// <summary>
        /// Takes the next sequence number from Actions, then creates a record in that collection
        /// and wraps it, marking it as an "update" action with the given name and that number as
        /// its order.
        /// </summary>
        public ScopedAction CreateUpdateAction(Entity entity, string actionName)
        {
            int order = Actions.NextSequence();
            ScopedAction action = new ScopedAction(Actions.CreateRecord());
            action.ActionName = actionName;
            action.ActionType = "update";
            action.Order = order;
            return action;
        }
    }
}
