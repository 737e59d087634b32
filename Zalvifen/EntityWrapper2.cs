/*
 * Presents one DomainObject as a typed entity definition. String properties read and write named
 * values through the object's indexer, while related records and collections sit in its Fields and
 * Collections and are wrapped again on every access, so this class keeps no state beyond the
 * wrapped object. The static ToKey, ToBag and FromBag helpers convert between wrapper and bag and
 * let null pass through. Every Add…Attribute method starts from AddAttribute, which finds an
 * attribute in Attributes by an id built from EntityName and the lower-cased identifier, fills
 * shared defaults and returns it for the typed helper to refine. Equality and hashing follow the
 * wrapped object's Uuid.
 */
using System;

using Zalvifen;

namespace Zalvifen
{
    public class EntityWrapper2 : IFolderSource
    {
        /// <summary>
        /// Starts the wrapper on an object that the workspace creates from the model's "entity"
        /// definition, instead of wrapping one the caller already holds.
        /// </summary>
        public EntityWrapper2(ModelWorkspace ws)
        {
            wrappedObject = null;
            wrappedObject = ws.CreateNew(ws.Model.Entities["entity"]);
        }
        /// <summary>
        /// Every instance member reads or writes through this reference, so while it is null those
        /// members throw NullReferenceException; it is public and can be replaced from outside.
        /// </summary>
        public DomainObject wrappedObject = null;
        public EntityWrapper2(DomainObject wbo) 
        {
            wrappedObject = wbo;
        }
        /// <summary>
        /// A null wrapper hands null to DomainObject.GetId, so the result for that case is whatever
        /// GetId returns for null.
        /// </summary>
        public static EntityKey ToKey(EntityWrapper2 entity)
        {
            return DomainObject.GetId(entity != null ? entity.wrappedObject : null);
        }
        public static DomainObject ToBag(EntityWrapper2 entity)
        {
            return entity != null ? entity.wrappedObject : null;
        }
        /// <summary>
        /// Wraps the given bag by reference, so changes made through the wrapper land on that same
        /// bag; null gives null rather than a wrapper around nothing.
        /// </summary>
        public static EntityWrapper2 FromBag(DomainObject bag)
        {
            return bag != null ? new EntityWrapper2(bag) : null;
        }
        /// <summary>
        /// The string properties cast the stored value directly, so a stored null reads back as
        /// null and any non-string value under the key throws InvalidCastException.
        /// </summary>
        public virtual string EntityName
        {
            get { return (string)wrappedObject["entityname"]; }
            set { wrappedObject["entityname"] = (object)value; }
        }
        public virtual string EntityType
        {
            get { return (string)wrappedObject["entitytype"]; }
            set { wrappedObject["entitytype"] = (object)value; }
        }
        public virtual string DisplayName
        {
            get { return (string)wrappedObject["displayname"]; }
            set { wrappedObject["displayname"] = (object)value; }
        }
        public virtual string CsName
        {
            get { return (string)wrappedObject["csname"]; }
            set { wrappedObject["csname"] = (object)value; }
        }
        public virtual string DbName
        {
            get { return (string)wrappedObject["dbname"]; }
            set { wrappedObject["dbname"] = (object)value; }
        }
        public ModelDefinition Model
        {
            // Related records are kept in Fields, not in the plain indexer; the getter wraps the
            // stored record on each read and the setter stores the unwrapped form that
            // ModelDefinition.ToWrapped returns.
            get { return ModelDefinition.WrapModel(wrappedObject.Fields["model"]); }
            set { wrappedObject.Fields["model"] = ModelDefinition.ToWrapped(value); }
        }
        public EntityCollectionWrapper2 Attributes
        {
            // The stored collection is cast to RemoteAssociateCollection, so any other runtime
            // type under "attributes" throws InvalidCastException. AddAttribute looks attributes
            // up through this wrapper.
            get { return EntityCollectionWrapper2.Wrap((RemoteAssociateCollection)wrappedObject.Collections["attributes"]); }
        }

        public AttributeItem NameAttribute
        {
            // The four attribute references below share one pattern: Wrap on read and GetRecord on
            // write, each under its own field name.
            get { return AttributeItem.Wrap(wrappedObject.Fields["nameattribute"]); }
            set { wrappedObject.Fields["nameattribute"] = AttributeItem.GetRecord(value); }
        }
        public AttributeItem TypeAttribute
        {
            get { return AttributeItem.Wrap(wrappedObject.Fields["typeattribute"]); }
            set { wrappedObject.Fields["typeattribute"] = AttributeItem.GetRecord(value); }
        }
        public AttributeItem FromAttribute
        {
            get { return AttributeItem.Wrap(wrappedObject.Fields["fromattribute"]); }
            set { wrappedObject.Fields["fromattribute"] = AttributeItem.GetRecord(value); }
        }
        public AttributeItem ToAttribute
        {
            get { return AttributeItem.Wrap(wrappedObject.Fields["toattribute"]); }
            set { wrappedObject.Fields["toattribute"] = AttributeItem.GetRecord(value); }
        }
        /// <summary>
        /// The three relation collections use three different wrapper types over the same
        /// RemoteAssociateCollection cast, so callers get a different API for each.
        /// </summary>
        public CollectionWrapper2 FromRelations
        {
            get { return CollectionWrapper2.Wrap((RemoteAssociateCollection)wrappedObject.Collections["fromrelations"]); }
        }

        public ItemCollectionView ToRelations
        {
            get { return ItemCollectionView.Wrap((RemoteAssociateCollection)wrappedObject.Collections["torelations"]); }
        }

        public ObjectCollectionWrapper IntersectRelations
        {
            get { return ObjectCollectionWrapper.WrapCollection((RemoteAssociateCollection)wrappedObject.Collections["intersectrelations"]); }
        }

        /// <summary>
        /// The identity used by Equals and GetHashCode; it is read live from the wrapped object,
        /// not copied when the wrapper is built.
        /// </summary>
        public Guid Id
        { get { return wrappedObject.Uuid; } }
        /// <summary>
        /// OwnerName and OwnerPath pass on the object's DebugText and FullText unchanged.
        /// </summary>
        public string OwnerName { get { return wrappedObject.DebugText; } }
        public string OwnerPath { get { return wrappedObject.FullText; } }
        /// <summary>
        /// Two wrappers are equal when their objects share a Uuid, even if they are separate
        /// instances; null and non-wrapper objects compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EntityWrapper2 && ((EntityWrapper2)obj).Id == Id;
        }
        /// <summary>
        /// Uses the same Uuid as Equals, so wrappers over the same object fall into the same hash
        /// bucket and can be used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        public DomainObject Bag { get { return wrappedObject; } }
        #region ~Entity 成员访问器

        /// <summary>
        /// Raw access to any stored value by key, bypassing the typed properties and their casts.
        /// </summary>
        public object this[string key]
        {
            get { return wrappedObject[key]; }
            set { wrappedObject[key] = value; }
        }

        /// <summary>
        /// These field names are fixed strings and do not depend on the wrapped data.
        /// </summary>
        public string IdFieldName { get { return "id"; } }
        public string StatusCodeFieldName { get { return "statuscode"; } }
        /// <summary>
        /// Joins the model name and DbName with no separator: a model named "sales" with DbName
        /// "orders" gives "salesorders". A null part adds nothing to the result.
        /// </summary>
        public string QualifiedDbName { get { return Model.ModelName + DbName; } }

        public bool IsEntity
        {
            // A case-sensitive exact match, so "Entity" or a null EntityType gives false.
            get { return this.EntityType == "entity"; }
        }

        #endregion

        #region ~string 定义属性

        /// <summary>
        /// Shared first step for every typed helper. The result is used without a null check, so
        /// FindById must return an item for the id built here. The defaults set below are simple,
        /// nullable and not editable, and the callers then overwrite only what differs.
        /// </summary>
        public AttributeItem AddAttribute(string displayName)
        {
            // The id comes from the entity name and the lower-cased identifier, so calling this
            // twice with the same display name reaches the same attribute, and the second call
            // resets its fields.
            AttributeItem attribute = Attributes.FindById(XmlModelLookup.GetAttributeId(EntityName, AppHelpers.ToIdentifier(displayName).ToLower()));
            attribute.DisplayName = displayName;
            // If ToIdentifier turns the display name into "OrderDate", then AttributeName and
            // DbName become "orderdate" and CsName stays "OrderDate".
            attribute.AttributeName = AppHelpers.ToIdentifier(displayName).ToLower();
            attribute.CsName = AppHelpers.ToIdentifier(displayName);
            attribute.DbName = attribute.AttributeName;
            attribute.AttributeType = "simple";
            attribute.IsNullable = true;
            attribute.IsEditable = false;
            return attribute;
        }

        /// <summary>
        /// Length is stored as given, with no range check.
        /// </summary>
        public AttributeItem AddStringAttribute(string displayName, int length)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "string";
            attribute.Length = length;
            return attribute;
        }

        /// <summary>
        /// Unlike the base helper, this overwrites the false IsEditable default with the caller's
        /// value; IsNullable stays true.
        /// </summary>
        public AttributeItem AddStringAttributeRequired(string displayName, int length, bool isEditable)
        {
            AttributeItem attribute = AddStringAttribute(displayName, length);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        public AttributeItem AddDateTimeAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "datetime";
            return attribute;
        }

        public AttributeItem AddDateTimeAttributeRequired(string displayName, bool isEditable)
        {
            AttributeItem attribute = AddDateTimeAttribute(displayName);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        public AttributeItem AddMemoAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "memo";
            return attribute;
        }

        public AttributeItem AddImageAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "image";
            return attribute;
        }

        public AttributeItem AddIntegerAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "integer";
            return attribute;
        }

        public AttributeItem AddIntegerAttributeRequired(string displayName, bool isEditable)
        {
            AttributeItem attribute = AddIntegerAttribute(displayName);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        public AttributeItem AddDecimalAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "decimal";
            return attribute;
        }

        public AttributeItem AddDecimalAttributeRequired(string displayName, bool isEditable)
        {
            AttributeItem attribute = AddDecimalAttribute(displayName);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        public AttributeItem AddBooleanAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "boolean";
            return attribute;
        }

        /// <summary>
        /// Writes the same boolean data type as AddBooleanAttribute, set inline, and then applies
        /// the caller's IsEditable value.
        /// </summary>
        public AttributeItem AddBooleanAttributeRequired(string displayName, bool isEditable)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "boolean";
            attribute.IsEditable = isEditable;
            return attribute;
        }

        /// <summary>
        /// The true label is passed first and the false label second to LinkRelations.
        /// </summary>
        public AttributeItem AddBooleanAttributeWithLabels(string displayName, string trueLabel, string falseLabel)
        {
            AttributeItem attribute = AddBooleanAttribute(displayName);
            attribute.LinkRelations(trueLabel, falseLabel);
            return attribute;
        }

        /// <summary>
        /// Each value goes to FindRelation in the order given; with no values the attribute gets
        /// the enum type and no relation calls.
        /// </summary>
        public AttributeItem AddEnumAttribute(string displayName, params string[] values)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "enum";
            foreach (string value in values) attribute.FindRelation(value);
            return attribute;
        }

        /// <summary>
        /// Builds the value list by reflection instead of from a string list, so the label for each
        /// value can come from an attribute on the field.
        /// </summary>
        public AttributeItem AddEnumAttributeFromType(string displayName, Type enumType)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "enum";
            // Only public static fields are read, so instance fields and non-public members of
            // enumType are ignored.
            System.Reflection.FieldInfo[] fs = enumType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetField);
            foreach (System.Reflection.FieldInfo field in fs)
            {
                string s = field.Name;
                object[] att = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // A single DescriptionAttribute supplies the label. If there is none, the field
                // name is used as the label.
                if (att.Length == 1)
                {
                    DescriptionAttribute aa = att[0] as DescriptionAttribute;
                    s = aa.DisplayText;
                }
                // The field's value, cast to string, is the stored value and s is its label, so a
                // field whose value is not a string throws InvalidCastException.
                attribute.BuildRelation((string)field.GetValue(null), s);

            }
            return attribute;
        }

        public AttributeItem AddGuidAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.DataType = "guid";
            attribute.AttributeType = "simple";
            return attribute;
        }

        /// <summary>
        /// The three associate kinds differ only in AttributeType and all use the "lookup" data
        /// type; the collection kinds below share "set" in the same way.
        /// </summary>
        public AttributeItem AddAssociateAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "associate";
            attribute.DataType = "lookup";
            return attribute;
        }

        public AttributeItem AddDynamicAssociateAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "dynamicassociate";
            attribute.DataType = "lookup";
            return attribute;
        }

        public AttributeItem AddForeignAssociateAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "foreignassociate";
            attribute.DataType = "lookup";
            return attribute;
        }

        public AttributeItem AddCollectionAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "collection";
            attribute.DataType = "set";
            return attribute;
        }

        public AttributeItem AddIntersectCollectionAttribute(string displayName)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "intersectcollection";
            attribute.DataType = "set";
            return attribute;
        }

        /// <summary>
        /// Stores only expression.Title under "attributeexpr", so a null expression throws
        /// NullReferenceException here.
        /// </summary>
        public AttributeItem AddVirtualAttribute(string displayName, IRowCollection expression)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "virtual";
            attribute["attributeexpr"] = expression.Title;
            return attribute;
        }

        public AttributeItem AddVirtualAttributeWithFlag(string displayName, IRowCollection expression, bool isEditable)
        {
            AttributeItem attribute = AddVirtualAttribute(displayName, expression);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        /// <summary>
        /// Stores the expression text as given, where AddVirtualAttribute stores an
        /// IRowCollection's Title instead.
        /// </summary>
        public AttributeItem AddVirtualAttributeExpr(string displayName, string expression)
        {
            AttributeItem attribute = AddAttribute(displayName);
            attribute.AttributeType = "virtual";
            attribute["attributeexpr"] = expression;
            return attribute;
        }

        public AttributeItem AddVirtualAttributeExprWithFlag(string displayName, string expression, bool isEditable)
        {
            AttributeItem attribute = AddVirtualAttributeExpr(displayName, expression);
            attribute.IsEditable = isEditable;
            return attribute;
        }

        #endregion
    }
}
