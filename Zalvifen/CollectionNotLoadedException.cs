using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
    /// <summary>
    /// Exception thrown when a WebBusinessObject does not have a collection loaded in its property bag.
    /// </summary>    
    [Serializable]
    public class CollectionNotLoadedException: FormattedException3
    {
        public CollectionNotLoadedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// The message names the attribute; a null argument throws before the base constructor
        /// runs.
        /// </summary>
        public CollectionNotLoadedException(AggregatingRecord remoteAttribute) : 
            base ("Collection by remote attribute {0} not loaded in property bag.", remoteAttribute.Name) { }
        
        public CollectionNotLoadedException(EntityAttributeBase collectionAttribute) :
            base ("Collection attribute {0} not loaded in property bag.", collectionAttribute.Name){ }
    }
}
