/*
 * Wraps a DomainObject record of a relationship and exposes its values as typed properties. Text
 * values go through the record's indexer under fixed keys. Links to the model, entities and
 * attributes go through Record.Fields and are converted by the static wrap and unwrap helpers of
 * ModelDefinition, EntityWrapper2 and AttributeItem. The static helpers here do the same for this
 * type and map null to null. Identity rests on the record's Uuid, so equality and hashing follow
 * the record, not the wrapper instance.
 */
using System;

namespace Zalvifen
{
	public class RelationshipItem : IFolderSource
	{

		public RelationshipItem(ModelWorkspace ws) {
			Record=null;
			// Creates a fresh record of the entity that the workspace's model lists under
			// "relation".
			Record=ws.CreateNew(ws.Model.Entities["relation"]);
		}

		#region " Attributes - Object Variables "
		//--------------------------------------------------------------
		public DomainObject Record=null;
		#endregion

		#region " Constructors "
		//--------------------------------------------------------------
		public RelationshipItem( DomainObject wbo ) {
			// A null record is accepted here, but every property then fails on first access;
			// WrapRecord avoids that by returning null instead.
			Record=wbo;
		}
		#endregion

		#region Conversions
		//--------------------------------------------------------------
		public static EntityKey ToRecordKey(RelationshipItem item)	{
			// For a null item, null is passed on to DomainObject.GetId, so the result in that case
			// is whatever GetId gives for a null record.
			return DomainObject.GetId(item != null ? item.Record : null);
		}
		//--------------------------------------------------------------
		public static DomainObject UnwrapRecord(RelationshipItem item)	{
			return item != null ? item.Record : null;
		}
		//..................................................
		public static RelationshipItem WrapRecord( DomainObject record ) {
			return record != null ? new RelationshipItem(record) : null;
		}
		#endregion

		#region " Properties "
		//--------------------------------------------------------------
		public virtual string RelationName {
			get {
				// Each text property reads and writes one record key; RelationType, DisplayName,
				// CsName and DbName follow this pattern with their own keys.
				return (string)Record["relationname"];
			}
			set {
				Record["relationname"]=value;
			}
		}

		//--------------------------------------------------------------
		public virtual string RelationType {
			get {
				return (string)Record["relationtype"];
			}
			set	{
				Record["relationtype"]=value;
			}
		}

		//--------------------------------------------------------------
		public virtual string DisplayName {
			get	{
				return (string)Record["displayname"];
			}
			set	{
				Record["displayname"]=value;
			}
		}

		//--------------------------------------------------------------
		public virtual string CsName {
			get	{
				return (string)Record["csname"];
			}
			set	{
				Record["csname"]=value;
			}
		}

		//--------------------------------------------------------------
		public virtual string DbName {
			get {
				return (string)Record["dbname"];
			}
			set	{
				Record["dbname"]=value;
			}
		}

		//--------------------------------------------------------------
		public ModelDefinition ModelRef {
			get {
				// Reference fields are read through Record.Fields and wrapped, and on set the
				// wrapper is unwrapped before storing; the entity and attribute properties below
				// repeat this with EntityWrapper2 and AttributeItem.
				return ModelDefinition.WrapModel(Record.Fields["model"]);
			}
			set	{
				Record.Fields["model"]=ModelDefinition.ToWrapped(value);
			}
		}

		//--------------------------------------------------------------
		public EntityWrapper2 FromEntity {
			get {
				return EntityWrapper2.FromBag(Record.Fields["fromentity"]);
			}
			set	{
				Record.Fields["fromentity"]=EntityWrapper2.ToBag(value);
			}
		}

		//--------------------------------------------------------------
		public AttributeItem FromAttribute {
			get {
				return AttributeItem.Wrap(Record.Fields["fromattribute"]);
			}
			set	{
				Record.Fields["fromattribute"]=AttributeItem.GetRecord(value);
			}
		}

		//--------------------------------------------------------------
		public EntityWrapper2 ToEntity {
			get {
				return EntityWrapper2.FromBag(Record.Fields["toentity"]);
			}
			set	{
				Record.Fields["toentity"]=EntityWrapper2.ToBag(value);
			}
		}

		//--------------------------------------------------------------
		public AttributeItem ToAttribute {
			get	{
				return AttributeItem.Wrap(Record.Fields["toattribute"]);
			}
			set	{
				Record.Fields["toattribute"]=AttributeItem.GetRecord(value);
			}
		}

		//--------------------------------------------------------------
		public EntityWrapper2 IntersectEntity {
			get {
				return EntityWrapper2.FromBag(Record.Fields["intersectentity"]);
			}
			set	{
				Record.Fields["intersectentity"]=EntityWrapper2.ToBag(value);
			}
		}

		//--------------------------------------------------------------
		public AttributeItem IndexBy {
			get {
				return AttributeItem.Wrap(Record.Fields["indexby"]);
			}
			set	{
				Record.Fields["indexby"]=AttributeItem.GetRecord(value);
			}
		}

		//--------------------------------------------------------------
		public AttributeItem OrderBy {
			get {
				return AttributeItem.Wrap(Record.Fields["orderby"]);
			}
			set	{
				Record.Fields["orderby"]=AttributeItem.GetRecord(value);
			}
		}

		//--------------------------------------------------------------
		public System.Guid Id {
			get	{
				// Id feeds Equals and GetHashCode, so it must stay stable while an item sits in a
				// hash-based collection.
				return Record.Uuid;
			}
		}

		//--------------------------------------------------------------
		public string ObjectName {
			get {
				return Record.DebugText;
			}
		}

		//--------------------------------------------------------------
		public string ObjectLabel {
			get {
				return Record.FullText;
			}
		}

		//--------------------------------------------------------------
		public override bool Equals(object obj) {
			// Two wrappers around records with the same Uuid are equal even as different
			// instances; anything not a RelationshipItem, null included, is never equal.
			return obj is RelationshipItem && ((RelationshipItem)obj).Id==Id;
		}
		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		#endregion


		#region Properties
		//--------------------------------------------------------------
		public DomainObject Source {
			get {
				return Record;
			}
		}
		#endregion

		#region [ Member Access Operators ]
		//--------------------------------------------------------------
		public object this[ string key ] {
			get	{
				return Record[key];
			}
			set {
				Record[key]=value;
			}
		}
		#endregion

		public string QualifiedName {
			get {
				// Joins the model name and DbName with no separator, so a model named "crm" and a
				// DbName of "contacts" give "crmcontacts"; if ModelRef is null, reading ModelName
				// throws.
				return ModelRef.ModelName + DbName;
			}
		}
	}
}
