/*
 * Wraps a DomainObject of the "parameter" entity and exposes its named fields as typed properties.
 * Each getter casts the stored value and each setter writes it back. The static helpers convert
 * between wrappers and model objects and map null to null in both directions. Child parameters and
 * the parent come from the object's collections and fields. Equality and hashing use the object's
 * Uuid.
 */
using System;

namespace Zalvifen
{
    #region class Parameter
    public class Parameter : IFolderSource
    {
        /// <summary>
        /// Creates a new object from the workspace model's "parameter" entity.
        /// </summary>
        public Parameter(ModelWorkspace ws) { ParameterObject = ws.CreateNew(ws.Model.Entities["parameter"]); }
        public DomainObject ParameterObject = null;
        public Parameter(DomainObject wbo) { ParameterObject = wbo; }

        #region 转换
        public static EntityKey ToKey(Parameter parameter)
        {
            // A null parameter passes null on to DomainObject.GetId.
            return DomainObject.GetId(parameter != null ? parameter.ParameterObject : null);
        }
        public static DomainObject ToModelObject(Parameter parameter)
        {
            return parameter != null ? parameter.ParameterObject : null;
        }
        public static Parameter FromModelObject(DomainObject modelObject)
        {
            // Each call builds a new wrapper, so wrappers should be compared with Equals.
            return modelObject != null ? new Parameter(modelObject) : null;
        }
        #endregion

        #region 参数属性
        public virtual string ParameterName
        {
            set { ParameterObject["parametername"] = value; }
            get { return (string)ParameterObject["parametername"]; }
        }
        public virtual int ParameterCode
        {
            set { ParameterObject["parametercode"] = value; }
            // Unboxing to int requires the stored value to be a boxed int; a null value throws.
            get { return (int)ParameterObject["parametercode"]; }
        }
        public virtual int Order
        {
            set { ParameterObject["order"] = value; }
            get { return (int)ParameterObject["order"]; }
        }
        /// <summary>
        /// Another name for Order; it reads and writes through the virtual Order property.
        /// </summary>
        public int Position { get { return Order; } set { Order = value; } }
        public virtual string DataType
        {
            set { ParameterObject["datatype"] = value; }
            get { return (string)ParameterObject["datatype"]; }
        }
        public virtual string Value
        {
            set { ParameterObject["value"] = value; }
            get { return (string)ParameterObject["value"]; }
        }
        public virtual Guid ObjectId
        {
            set { ParameterObject["objectid"] = value; }
            // Unboxing requires the stored value to be a boxed Guid.
            get { return (Guid)ParameterObject["objectid"]; }
        }
        public virtual string UseType
        {
            set { ParameterObject["usetype"] = value; }
            get { return (string)ParameterObject["usetype"]; }
        }
        public virtual string Alias
        {
            set { ParameterObject["alias"] = value; }
            get { return (string)ParameterObject["alias"]; }
        }
        public virtual string ParameterType
        {
            set { ParameterObject["parametertype"] = value; }
            get { return (string)ParameterObject["parametertype"]; }
        }
        #endregion

        #region 关联
        public EntityListWrapper2 ChildParameters
        {
            // The "parameters" collection is cast through object to RemoteAssociateCollection, so
            // a collection of any other type throws InvalidCastException.
            get { return EntityListWrapper2.WrapCollection((RemoteAssociateCollection)(object)ParameterObject.Collections["parameters"]); }
        }
        public Parameter Parent
        {
            // A null value writes null into the "parent" field.
            set { ParameterObject.Fields["parent"] = ToModelObject(value); }
            // Each get returns a new wrapper, or null when there is no parent.
            get { return FromModelObject(ParameterObject.Fields["parent"]); }
        }
        #endregion

        public Guid Id
        {
            get { return ParameterObject.Uuid; }
        }
        public string Title
        {
            get { return ParameterObject.DebugText; }
        }
        public string Label
        {
            get { return ParameterObject.FullText; }
        }
        /// <summary>
        /// Equal when both wrap objects with the same Uuid, which matches GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Parameter) && ((Parameter)obj).Id == Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        public DomainObject ModelObject
        {
            get { return ParameterObject; }
        }
        /// <summary>
        /// Reads or writes any field by name, with no casting.
        /// </summary>
        public object this[string propertyname]
        {
            set { ParameterObject[propertyname] = value; }
            get { return ParameterObject[propertyname]; }
        }
    }
    #endregion
}
