using System;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
    /// <summary>
    /// Represents a condition that tests whether an attribute of the object
    /// referenced by the condition term has been set. The configured value
    /// is returned when it has been set, its negation otherwise.
    /// </summary>
    public class ChangedCondition : BaseRule
    {
        #region Private data

        public const string       EntityAttr                            = "entity";
        public const string       AttributeAttr                         = "attribute";
        public const string       ValueAttr                             = "value";
        public const string       ArgAttr                               = "arg";

		public ITerm              Condition;
		public IRowCollection     Attribute;
		public bool               Value;

		#endregion

		#region Construction

        /// <summary>
        /// Contructor of condition object.
        /// </summary>
        /// <param name="attribute">The Attribute definition.</param>
        /// <param name="value">The value to return when the attribute is set.</param>
        public ChangedCondition(AttributeDef attribute, bool value)
        {
			Condition = new SelfLookup();
			Attribute = attribute;
			Value = value;
        }
        
        /// <summary>
        /// Constructor of condition object used in persistence rehydration.
        /// </summary>
        /// <param name="xmlreader">The xml reader.</param>
        /// <param name="cache">The cache.</param>
        public ChangedCondition(XmlReader xmlreader, MetadataStore cache)
        {
            Entity entity = MetadataStore.EntityIndex.GetEntity(new Guid(xmlreader.GetAttribute(EntityAttr)));
            Attribute = new AttributePath(entity, xmlreader.GetAttribute(AttributeAttr), new String[0]);
            Value = (bool)DataTypeUtil.ParseValue("boolean", xmlreader.GetAttribute(ValueAttr));

            // read to child element
            xmlreader.Read();

            // create expressions
            Condition = OperandFactory.Create(xmlreader, cache);

            // read past end element
            xmlreader.Read();
        }

		#endregion

		#region Public properties

        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <value>The type name.</value>
        public override string TypeName
        {
            get
            {
                return "ischanged" ;
            }
        }

		#endregion

		#region Evaluation

        /// <summary>
        /// Tests the condition against the object specified.
        /// </summary>
        /// <param name="entity">The object.</param>
        /// <returns>The configured value if the attribute is set, its negation otherwise.</returns>
        public override bool CanOpen(DomainObject entity)
        {
            EntityKey key = DataTypeUtil.ToEntityKey(Condition.GetValue(entity));

            if (EntityKey.AreEqual(key, null))
            {
                return !Value;
            }
            else
            {
                IRecordBinding prop = entity.Session[key].GetEntryAtPath(Attribute);

                if ((prop != null) && prop.IsCached && !entity.Session[key].IsCreated)
                {
                    return Value;
                }
                else
                {
                    return !Value;
                }
            }
        }

		#endregion

		#region Persistence

		/// <summary>
		/// Serializes the condition object.
		/// </summary>
		/// <param name="xmlstream">The xml stream.</param>
		public override void WriteXmlBody(XmlWriter xmlstream)
		{
			xmlstream.WriteAttributeString( EntityAttr, Attribute.First.Entity.Id.ToString() );
			xmlstream.WriteAttributeString( AttributeAttr, Attribute.Title );
			xmlstream.WriteAttributeString( ValueAttr, DataTypeUtil.FormatValue("boolean", Value) );
			Condition.WriteXml(xmlstream, ArgAttr);
		}

		/// <summary>
		/// Called to determine all attributes used for condition tests.
		/// </summary>
		/// <param name="attributes">The attributes.</param>
		public override void LoadItems(List<IRowCollection> attributes)
		{
			Condition.CollectAttributes(attributes);
			attributes.Add(Attribute);
		}

		#endregion
    }
}
