/*
 * Three serializable exceptions for loading failures, each with the serialization constructor plus
 * one that fills a message template from the failing attribute, model or entity.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
    [Serializable]
    public class AssociateNotLoadedException : FormattedException3
    {
        /// <summary>
        /// Needed so the exception can be rebuilt after crossing a serialization boundary.
        /// </summary>
        public AssociateNotLoadedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Fills the template with the owning entity's logical name and the attribute name, for
        /// example "Associate Order.Lines ...".
        /// </summary>
        public AssociateNotLoadedException(AttributeDef attribute)
            : base("Associate {0}.{1} is updated but not loaded in property bag.", new object[] { attribute.Entity.LogicalName, attribute.Name })
        { }
    }

    [Serializable]
    public class ModelViewLoadException : FormattedException3
    {
        public ModelViewLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// The model object itself fills the placeholder, so the message shows whatever its string
        /// form is.
        /// </summary>
        public ModelViewLoadException(EntityModel model)
            : base("ModelView not load from model {0}.", new object[] { model })
        { }
    }

    [Serializable]
    public class NonUniqueLoadException : FormattedException3
    {
        public NonUniqueLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Raised for a load that expected one result but found several; the entity fills the
        /// placeholder.
        /// </summary>
        public NonUniqueLoadException(Entity entity)
            : base("Load {0} found not unique result.", new object[] { entity })
        { }
    }
}
