/*
 * Raises an error whose message is just the supplied collection name, with no format arguments.
 */
namespace Zalvifen
{
    public class CollectionException : FormattedException3
    {
        public CollectionException(string collectionName) : base(collectionName, new object[0])
        {
        }
    }
}
