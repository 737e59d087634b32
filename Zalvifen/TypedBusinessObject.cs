/*
 * Gives typed access to a DomainObject, and one constructor creates a new record of the gridcolumn
 * entity in a workspace. Each property reads or writes a named field of Record directly, so
 * changes go straight into the wrapped object and nothing is cached. The static helpers convert
 * between wrapper and record and map null to null. Identity and hashing come from the record's
 * Uuid.
 */
using System;
using System.Data;
namespace Zalvifen {
	public class TypedBusinessObject: IFolderSource {
		public TypedBusinessObject( ModelWorkspace ws) {
			Record= null;
			// The record is created in the given workspace, so saving or discarding it is up to
			// that workspace.
			Record= ws.CreateNew( ws.Model.Entities[ "gridcolumn"]);
		}
		public DomainObject Record= null;
		public TypedBusinessObject( DomainObject wbo) {
			Record= wbo;
		}
		public static EntityKey ToFolder( TypedBusinessObject column){
			return DomainObject.GetId( column!= null? column.Record: null);
		}
		public static DomainObject ToBusinessObject( TypedBusinessObject column){
			return column!= null? column.Record: null;
		}
		public static TypedBusinessObject FromBusinessObject( DomainObject item){
			return item!= null? new TypedBusinessObject( item): null;
		}
		public virtual string Label {
			get{ return ( string) Record[ "label"];}
			set{ Record[ "label"]= value;}
		}
		public virtual string ColumnType {
			get{ return ( string) Record[ "columntype"];}
			set{ Record[ "columntype"]= value;}
		}
		public virtual int ColumnCode {
			// The int properties unbox directly, so a null or non-int field value throws an
			// InvalidCastException or a NullReferenceException.
			get{ return ( int) Record[ "columncode"];}
			set{ Record[ "columncode"]= ( object) value;}
		}
		public virtual int Order {
			get{ return ( int) Record[ "order"];}
			set{ Record[ "order"]= ( object) value;}
		}
		public virtual int MinWidth {
			get{ return ( int) Record[ "minwidth"];}
			set{ Record[ "minwidth"]= ( object) value;}
		}
		public virtual int FillRatio {
			get{ return ( int) Record[ "fillratio"];}
			set{ Record[ "fillratio"]= ( object) value;}
		}
		public virtual string ColumnExpression {
			get{ return ( string) Record[ "columnexpr"];}
			set{ Record[ "columnexpr"]= value;}
		}
		public virtual string SampleText {
			get{ return ( string) Record[ "sampletext"];}
			set{ Record[ "sampletext"]= value;}
		}
		public GridWrapper Grid {
			// Grid converts through GridWrapper in both directions, so Record holds the unwrapped
			// object.
			get{ return GridWrapper.FromBusinessObject( Record.Fields[ "grid"]);}
			set{ Record.Fields[ "grid"]= GridWrapper.ToBusinessObject( value);}
		}
		public Guid Id {
			get { return Record.Uuid;}
		}
		public string Caption {
			get { return Record.DebugText;}
		}
		public string Description {
			get { return Record.FullText;}
		}
		public override bool Equals( object other){
			// Two wrappers are equal when their records have the same Uuid, even if they are
			// different DomainObject instances.
			return other is TypedBusinessObject && ( ( TypedBusinessObject) other).Id== Id;
		}
		public override int GetHashCode(){
			// The hash uses the same Uuid as Equals, so equal wrappers hash alike.
			return Id.GetHashCode();
		}
		public DomainObject Wrapped{
			get { return Record;}
		}
		public object this[ string name]{
			// Gives untyped access to any field by name, including fields that have no typed
			// property.
			get { return Record[ name];}
			set { Record[ name]= value;}
		}
	}
}
