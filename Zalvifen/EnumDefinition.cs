/*
 * Typed wrapper around a DomainObject of the model's enum entity. Each property reads or writes
 * one named attribute of the wrapped object. The static helpers convert between wrapper, object
 * and key and pass null through. Equality and hashing use the wrapped object's Uuid.
 */
using System; 

namespace Zalvifen {

public class EnumDefinition:IFolderSource {
	public EnumDefinition(ModelWorkspace ws){
		// Creates a fresh object of the enum entity in the given workspace.
		this.wrappedObject=ws.CreateNew(ws.Model.Entities["enum"]);
	}
	public DomainObject wrappedObject=null;
	public EnumDefinition(DomainObject wbo){this.wrappedObject=wbo;}

	public static EntityKey ToFolder(EnumDefinition definition)
		{return DomainObject.GetId(definition!=null?definition.wrappedObject:null);}
	public static DomainObject ToObject(EnumDefinition definition)
		{return definition!=null?definition.wrappedObject:null;}
	public static EnumDefinition FromObject(DomainObject wbo)
		{return wbo!=null?new EnumDefinition(wbo):null;}

	public virtual string EnumName {
		get {return (string)this.wrappedObject["enumname"];}
		set {this.wrappedObject["enumname"]=value;}}
	public virtual string DisplayName {
		get{return (string)this.wrappedObject["displayname"];}
		set{this.wrappedObject["displayname"]=value;}}
	public virtual string CsName {
		get{return (string)this.wrappedObject["csname"];}
		set{this.wrappedObject["csname"]=value;}}
	public AttributeItem Attribute {
		// Attribute is a reference, so it goes through Fields and the AttributeItem wrapper
		// instead of the plain indexer.
		get{return AttributeItem.Wrap(this.wrappedObject.Fields["attribute"]);}
		set{this.wrappedObject.Fields["attribute"]=AttributeItem.GetRecord(value);}}

	public Guid Id{get{return this.wrappedObject.Uuid;}}
	public string ObjectName{get{return this.wrappedObject.DebugText;}}
	public string Description{get{return this.wrappedObject.FullText;}}

	/// <summary>
	/// Two wrappers of the same object compare equal, which matches GetHashCode on Id.
	/// </summary>
	public override bool Equals(object obj){return obj is EnumDefinition && ((EnumDefinition)obj).Id==Id;}
	public override int GetHashCode(){return Id.GetHashCode();}

	public DomainObject Inner{get{return wrappedObject;}}
	public object this[string attr ]
		{get{return this.wrappedObject[attr];}set{this.wrappedObject[attr]=value;}}
}

}
