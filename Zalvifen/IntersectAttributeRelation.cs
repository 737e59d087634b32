/*
 * A working collection of the objects linked to one parent object through an association end. The
 * base is built over an entity collection of the end's second entity. Add and Remove do not touch
 * that collection directly: they create or delete the relation record between the parent's id and
 * the item's id in the parent's session.
 */
namespace Zalvifen
{
	public class IntersectAttributeRelation : WorkingCollectionBase
	{
		public AssociationEnd AttributeRef = null;
		public DomainObject WorkingObjectRef = null;
		
		public IntersectAttributeRelation(DomainObject parent, AssociationEnd intersectAttribute) : base(new EntityCollection2(intersectAttribute.Entity2))
		{
			AttributeRef = intersectAttribute;
			WorkingObjectRef = parent;
		}//Constructor

		public AssociationEnd IntersectAttribute {get {return AttributeRef;}}
		public DomainObject WorkingObject {get {return WorkingObjectRef;}}

		public override ModelWorkspace WorkingSet {get {return WorkingObjectRef.Session;}}
        /// <summary>
        /// Static accessor for the inner entity collection built in the constructor.
        /// </summary>
        public static EntityCollection2 ExtractBaseObject(IntersectAttributeRelation relation) { return relation.InnerCollection; }
		public override void Add(DomainObject item)
		{
			DebugAssert.Verify(item.Session == WorkingSet, "Workingobject's workingset does not match workingcollection");
			// Ids are passed in the order parent, then item, so the relation is keyed on that
			// pair.
			DomainObject relation = WorkingSet.GetOrCreateRelation(AttributeRef, DomainObject.GetId(WorkingObjectRef), DomainObject.GetId(item));
		}
		public override void Remove(DomainObject item)
		{
			DebugAssert.Verify(item.Session == WorkingSet, "Workingobject's workingset does not match workingcollection");
			WorkingSet.RemoveRelation(AttributeRef, DomainObject.GetId(WorkingObjectRef), DomainObject.GetId(item));
		}
	}
}
