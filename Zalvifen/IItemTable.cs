/*
 * Indexes WorkingCollectionBase by name and offers lettered getters, setters and adders keyed by
 * four kinds of metadata: AggregateAttributeDefinition, RelationAttribute, AggregatingRecord and
 * AssociationEnd.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IItemTable {
        [IndexerName("Item")]
        WorkingCollectionBase this[String name] {
            get;
        }
        WorkingCollectionBase FindItem(String name);
        /// <summary>
        /// Getters A to C return RemoteAssociateCollection and D returns
        /// IntersectAttributeRelation, the same types that GetAssociates and GetIntersections
        /// return.
        /// </summary>
        RemoteAssociateCollection GetItemA(AggregateAttributeDefinition definition);
        RemoteAssociateCollection GetItemB(RelationAttribute attribute);
        RemoteAssociateCollection GetItemC(AggregatingRecord record);
        IntersectAttributeRelation GetItemD(AssociationEnd end);
        /// <summary>
        /// The setters take the same four key kinds as the getters, each with a
        /// WorkingCollectionBase.
        /// </summary>
        void SetItemA(AggregateAttributeDefinition definition, WorkingCollectionBase collection);
        void SetItemB(RelationAttribute attribute, WorkingCollectionBase collection);
        void SetItemC(AggregatingRecord record, WorkingCollectionBase collection);
        void SetItemD(AssociationEnd end, WorkingCollectionBase collection);
        /// <summary>
        /// Each adder takes an EntityKey; A to C and D to F repeat the same three key types in the
        /// same order.
        /// </summary>
        void AddItemA(RelationAttribute attribute, EntityKey key);
        void AddItemB(AggregatingRecord record, EntityKey key);
        void AddItemC(AssociationEnd end, EntityKey key);
        void AddItemD(RelationAttribute attribute, EntityKey key);
        void AddItemE(AggregatingRecord record, EntityKey key);
        void AddItemF(AssociationEnd end, EntityKey key);
        /// <summary>
        /// GetCollection and Get take an AttributeDef and GetItems takes an EntityAttributeBase;
        /// all three return WorkingCollectionBase.
        /// </summary>
        WorkingCollectionBase GetCollection(AttributeDef attribute);
        WorkingCollectionBase Get(AttributeDef attribute);
        WorkingCollectionBase GetItems(EntityAttributeBase attribute);
        RemoteAssociateCollection GetAssociates(AggregateAttributeDefinition definition);
        IntersectAttributeRelation GetIntersections(AssociationEnd end);
    }
}
