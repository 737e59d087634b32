/*
 * Wraps a DomainObject of the "attribute" entity as a typed attribute definition. Each property
 * reads or writes one named field of Record, and the collection properties cast the record's
 * "enums", "fromrelations" and "torelations" collections to wrapper types. Identity is the
 * record's Uuid, which Equals, GetHashCode and both operators compare, so two wrappers over
 * records with the same Uuid are equal. The static helpers convert between wrapper, record and id
 * and pass null through. Type tests compare AttributeType with fixed strings. Enum definitions are
 * fetched from Enums by an id built from the entity name, the attribute name and the enum name,
 * then renamed.
 */
using System;

namespace Zalvifen
{
    #region AttributeItem

    public class AttributeItem : IFolderSource
    {
        public AttributeItem(ModelWorkspace ws)
        {
            Record = null;
            // The field initializer runs before this body, so Record is null until the workspace
            // creates a new attribute record in its own model.
            Record = ws.CreateNew(ws.Model.Entities["attribute"]);
        }

        public DomainObject Record = null;

        public AttributeItem(DomainObject wbo)
        {
            Record = wbo;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static EntityKey GetReference(AttributeItem item)
        {
            // A null item passes a null record to DomainObject.GetId.
            return DomainObject.GetId(item != null ? item.Record : null);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static DomainObject GetRecord(AttributeItem item)
        {
            return item != null ? item.Record : null;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static AttributeItem Wrap(DomainObject record)
        {
            // Null in gives null out; otherwise a new wrapper over the same record.
            return record != null ? new AttributeItem(record) : null;
        }

        public virtual string AttributeName
        {
            // The string getters cast the stored value, so null stays null and a value that is not
            // a string throws.
            get { return (string)Record["attributename"]; }
            set { Record["attributename"] = value; }
        }
        public virtual string AttributeType
        {
            get { return (string)Record["attributetype"]; }
            set { Record["attributetype"] = value; }
        }
        public virtual string DisplayName
        {
            get { return (string)Record["displayname"]; }
            set { Record["displayname"] = value; }
        }
        public virtual string CsName
        {
            get { return (string)Record["csname"]; }
            set { Record["csname"] = value; }
        }
        public virtual string DbName
        {
            get { return (string)Record["dbname"]; }
            set { Record["dbname"] = value; }
        }
        public virtual string DataType
        {
            get { return (string)Record["datatype"]; }
            set { Record["datatype"] = value; }
        }
        public virtual string EncryptType
        {
            get { return (string)Record["encrypttype"]; }
            set { Record["encrypttype"] = value; }
        }
        public virtual string AggregateType
        {
            get { return (string)Record["aggregatetype"]; }
            set { Record["aggregatetype"] = value; }
        }
        public virtual string RoleType
        {
            get { return (string)Record["roletype"]; }
            set { Record["roletype"] = value; }
        }
        public virtual string SubType
        {
            get { return (string)Record["subtype"]; }
            set { Record["subtype"] = value; }
        }
        public virtual string AttributeExpr
        {
            get { return (string)Record["attributeexpr"]; }
            set { Record["attributeexpr"] = value; }
        }
        public virtual string FormatExpr
        {
            get { return (string)Record["formatexpr"]; }
            set { Record["formatexpr"] = value; }
        }
        public virtual int AttributeMask
        {
            // The int and bool getters unbox the stored object; a null value or one of another
            // type throws.
            get { return (int)Record["attributemask"]; }
            set { Record["attributemask"] = value; }
        }
        public virtual int Length
        {
            get { return (int)Record["length"]; }
            set { Record["length"] = value; }
        }
        public virtual bool IsUnique
        {
            get { return (bool)Record["isunique"]; }
            set { Record["isunique"] = value; }
        }
        public virtual bool IsNullable
        {
            get { return (bool)Record["isnullable"]; }
            set { Record["isnullable"] = value; }
        }
        public virtual bool IsHidden
        {
            get { return (bool)Record["ishidden"]; }
            set { Record["ishidden"] = value; }
        }
        public EntityWrapper2 Entity
        {
            // Converts between the "entity" field bag and an EntityWrapper2 through FromBag and
            // ToBag.
            get { return EntityWrapper2.FromBag(Record.Fields["entity"]); }
            set { Record.Fields["entity"] = EntityWrapper2.ToBag(value); }
        }
        public WrappedItemCollection Enums
        {
            get { return WrappedItemCollection.FromCollection((RemoteAssociateCollection)Record.Collections["enums"]); }
        }
        public CollectionWrapper FromRelations
        {
            // Both relation collections are the same remote collection type, cast to different
            // wrappers.
            get { return (CollectionWrapper)(RemoteAssociateCollection)Record.Collections["fromrelations"]; }
        }
        public ReferenceCollection ToRelations
        {
            get { return (ReferenceCollection)(RemoteAssociateCollection)Record.Collections["torelations"]; }
        }
        public Guid Id
        {
            get { return Record.Uuid; }
        }
        public string CodeName
        {
            get { return Record.DebugText; }
        }
        public string DisplayText
        {
            get { return Record.FullText; }
        }

        /// <summary>
        /// Equal only to another AttributeItem with the same Id; null and objects of other types
        /// are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AttributeItem &&
                ((AttributeItem)obj).Id == Id;
        }
        public override int GetHashCode()
        {
            // Hashes the Id so that equal items hash alike, matching Equals.
            return Id.GetHashCode();
        }
        public DomainObject BaseRecord
        {
            get { return Record; }
        }

        public object this[ string name ]
        {
            get { return Record[name]; }
            set { Record[name] = value; }
        }
        public const Int32 FlagEditable = 1;
        public const Int32 FlagReadOnly = 2;

        public static bool operator ==( AttributeItem left, AttributeItem right )
        {
            // Reference-equal operands, including two nulls, are equal; when exactly one is null
            // they are unequal; otherwise the Ids decide.
            if( Object.ReferenceEquals( left, right ) ) return true;
            if( !Object.ReferenceEquals( left, null ) && !Object.ReferenceEquals( right, null ) )
                return left.Id == right.Id;
            return false;
        }
        public static bool operator !=( AttributeItem left, AttributeItem right )
        {
            // Negates == case for case.
            if( Object.ReferenceEquals( left, right ) ) return false;
            if( !Object.ReferenceEquals( left, null ) && !Object.ReferenceEquals( right, null ) )
                return left.Id != right.Id;
            return true;
        }

        public bool IsEditable
        {
            // Editable means the FlagReadOnly bit is clear.
            get { return ( AttributeMask & FlagReadOnly ) == 0; }
            // The setter replaces the whole mask: true writes 1 and false writes 1|2 = 3, and
            // reading 3 gives (3 & 2) != 0, so false; any other bits in the mask are lost.
            set { AttributeMask = value ? FlagEditable : FlagEditable | FlagReadOnly; }
        }

        public bool IsSimple
        {
            get { return AttributeType == "simple"; }
        }
        /// <summary>
        /// True for both associate kinds; IsAssociate and IsDynamicAssociate tell them apart.
        /// </summary>
        public bool IsAnyAssociate
        {
            get { return AttributeType == "associate" || AttributeType == "dynamicassociate"; }
        }
        public bool IsAssociate
        {
            get { return AttributeType == "associate"; }
        }
        public bool IsDynamicAssociate
        {
            get { return AttributeType == "dynamicassociate"; }
        }
        public bool IsForeignAssociate
        {
            get { return AttributeType == "foreignassociate"; }
        }
        public bool IsCollection
        {
            get { return AttributeType == "collection"; }
        }
        public bool IsIntersectCollection
        {
            get { return AttributeType == "intersectcollection"; }
        }

        public bool IsEncrypted
        {
            // Reads through GetNamedValue with "as", so a missing or non-string value counts as
            // unencrypted, as does "none"; any other string counts as encrypted.
            get { string encryptType = BaseRecord.GetNamedValue("encrypttype") as string;   return encryptType != null && encryptType != "none"; }
        }

        public EnumDefinition FindRelation(string name)
        {
            // The enum name is the identifier form of the name in lower case, while the display
            // name stays as given.
            return BuildRelation(AppHelpers.ToIdentifier(name).ToLower(), name);
        }
        public EnumDefinition BuildRelation( string enumName, string displayName )
        {
            // The id comes from the entity's name, this attribute's name and the enum name; the
            // definition found is changed in place, so its names are overwritten on every call.
            EnumDefinition definition = Enums.GetById( XmlModelLookup.GetEnumId( Entity.EntityName, AttributeName, enumName ) );
            definition.EnumName = enumName;
            definition.DisplayName = displayName;
            // CsName is derived from the display name, not from enumName.
            definition.CsName = AppHelpers.ToIdentifier(displayName);
            return definition;
        }

        public void LinkRelations(string firstName, string secondName)
        {
            // Builds both definitions through BuildRelation, which renames each one as
            // FindRelation does.
            EnumDefinition first = BuildRelation(AppHelpers.ToIdentifier(firstName).ToLower(), firstName);
            EnumDefinition second = BuildRelation(AppHelpers.ToIdentifier(secondName).ToLower(), secondName);
        }
    }
    #endregion
}
