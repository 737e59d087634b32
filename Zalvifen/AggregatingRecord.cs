/*
 * Abstract attribute definition whose aggregation role comes from comparing the inherited
 * AggregateType string with "aggregating" or "aggregated"; subclasses build the aggregate
 * relationship and record for an entity.
 */
using System; 

namespace Zalvifen {
public abstract class AggregatingRecord: AttributeDef {
	public abstract Relationship CreateAggregate(Entity entity);
	public abstract AttributeDef CreateAggregateRecord(Entity entity);
	     
	public AggregatingRecord(Guid id,MetadataStore cache): base (id,cache) {}
	
	public string DisplayName2 {
		get{return RoleType;}
	}

    public bool HasAggregationState {
        get{return IsAggregating || IsAggregated;}
    }

    public bool IsAggregating {
        get{return AggregateType == "aggregating";}
    }

    public bool IsAggregated {
        get{return AggregateType == "aggregated";}
    }
	
}
}
