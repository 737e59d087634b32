/*
 * Wraps a domain object record of a constraint and exposes its name, type, description, expression
 * and target entity as properties that read and write named fields of that record. Constructors
 * either create a new record of the model's "constraint" entity in a workspace or wrap an existing
 * record. The fullest constructor also stores the expression as XML and hands each distinct
 * attribute the expression references to the "attributes" collection wrapper. Static helpers
 * convert between wrapper, record and key, passing null through. Equality and hashing use the
 * record's Uuid.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;



namespace Zalvifen
{
		public class ConstraintInfo : IFolderSource
		{
	#region WorkspaceBusinessConstraint Construction

			public ConstraintInfo(ModelWorkspace ws) : base()
			{
                RecordData = null;
                // Every property below reads and writes this record, so a new wrapper always
                // starts from a fresh "constraint" record.
                RecordData = ws.CreateNew(ws.Model.Entities["constraint"]);    
			}
            public DomainObject RecordData = null;

            public ConstraintInfo(DomainObject wbo)
			{
                RecordData = wbo;
			}

			/// <summary>
			/// Chaining to this(ws) makes sure the record exists before TargetEntity writes into
			/// it.
			/// </summary>
			public ConstraintInfo(ModelWorkspace ws, Entity targetEntity) : this(ws)
			{
				TargetEntity = targetEntity;
			}
			
			public ConstraintInfo(ModelWorkspace ws, string constraintName, Entity targetEntity, IFolderController constraintExpr) : this(ws)
			{
				ConstraintName = constraintName;
				TargetEntity = targetEntity;
				// The expression is stored as an XML string whose root element is "constraint".
				Record["constraintexpr"] = XmlHelper.SerializeToString(constraintExpr, "constraint");
				List<IRowCollection> alphasInWff = new List<IRowCollection>();
				// LoadItems fills alphasInWff with the collections referenced by the expression,
				// and each collection is enumerated as AttributeDef items below.
				constraintExpr.LoadItems(alphasInWff);
                List<AttributeDef> attribsInWff = new List<AttributeDef>();
                       
				// Gathers the attributes without repeats, comparing with Contains, so collections
				// {A,B} and {B,C} yield A, B, C once each.
				foreach(IRowCollection alpha in alphasInWff)
				{
                    foreach (AttributeDef attrib in alpha)
                    {
                        if (!attribsInWff.Contains(attrib))
                            attribsInWff.Add(attrib);
                    }
				}
                foreach (AttributeDef attrib in attribsInWff )
                {
                        // Each distinct attribute is assigned to the wrapper that GetCurrentRecord
                        // returns on the attributes collection.
                        ConstraintWrapper assocRef = Attributes.GetCurrentRecord();
                        assocRef.AttributeDefinition = attrib;
                }
			}
			 
			#endregion

			#region Operators

            /// <summary>
            /// A null wrapper is passed to GetId as a null record, so the result for null depends
            /// on GetId.
            /// </summary>
            static public EntityKey ToItemBase(ConstraintInfo wbc)
            {
                return DomainObject.GetId(wbc != null ? wbc.RecordData : null);
            }
			static public DomainObject ToRecord(ConstraintInfo wbc)
			{
                return wbc != null ? wbc.RecordData : null;
			}

            static public ConstraintInfo FromRecord(DomainObject wbo)
			{
                return wbo != null ? new ConstraintInfo(wbo) : null;
			}

			#endregion

			#region Properties

		   
			public virtual string ConstraintName 
			{ 
                get{return (string)RecordData["constraintname"];}
                set { RecordData["constraintname"] = value; } 
			}


            public virtual string ConstraintType
			{ 
                get{return (string)RecordData["constrainttype"];}
                set { RecordData["constrainttype"] = value; } 

			}

            

            public virtual string Description
			{ 
                get{return (string)RecordData["description"];}
                set { RecordData["description"] = value; } 
			}


            public virtual string ConstraintExpression
			{ 
                get{return (string)RecordData["constraintexpr"];}
                set { RecordData["constraintexpr"] = value; } 
			}


			/// <summary>
			/// The "attributes" collection must be a RemoteAssociateCollection, or the cast throws
			/// InvalidCastException.
			/// </summary>
			public CollectionWrapper4 Attributes
			{
				get
				{  
                    return  CollectionWrapper4.Wrap((RemoteAssociateCollection)RecordData.Collections["attributes"]); 
				}
			}
			
			public Guid Id
			{
				get{return RecordData.Uuid;}			
			}
			
			public string DisplayName
			{
				get{return RecordData.DebugText;}
			}
			
			public string TypeName
			{
				get{return RecordData.FullText;}
			}

			#endregion

			
	#region Equality Members

			/// <summary>
			/// Two wrappers are equal when their records share a Uuid, even if they are separate
			/// wrapper instances, and GetHashCode uses the same Uuid to stay consistent.
			/// </summary>
			public override Boolean Equals(object obj)
			{
				return obj is ConstraintInfo && ((ConstraintInfo)obj).Id == Id;
			}

			public override int GetHashCode()
			{
				return Id.GetHashCode();
			}


			#endregion

	#region Record Members


			public DomainObject Record
			{
                get { return RecordData; }
			}

			#endregion

            #region Indexers

            /// <summary>
            /// Gives raw access to any record field by its alias, with no check that the field
            /// exists.
            /// </summary>
            public object this[string propertyAlias]
            {
                get
                {
                        return RecordData[propertyAlias];
                }
                set
                {
                    RecordData[propertyAlias] = value;
                }
            }
		    /// <summary>
		    /// The getter resolves the Uuid stored in "targetentity" through the metadata cache;
		    /// the setter stores a key of the "entity" entity of the model named "model" built from
		    /// value.Id, so a null value throws NullReferenceException.
		    /// </summary>
		    public Entity TargetEntity
	        {
				get 
				{
                    MetadataStore mcache = RecordData.Schema.Cache;
                    return mcache.FetchEntity(RecordData.Fields["targetentity"].Uuid);

				}
				
				set
				{
					MetadataStore mcache = RecordData.Schema.Cache;	

					EntityKey pEntity = new EntityKey(mcache.GetModelByName("model").Entities["entity"], value.Id);
                    ModelWorkspace ws = RecordData.Session;
                    RecordData["targetentity"] = pEntity;
					
                }

		}
        #endregion

    }
}
