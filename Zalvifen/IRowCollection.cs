/*
 * Enumerable, indexed sequence of AttributeDef with a title, key, ends, size and emptiness.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices; // Required for indexer support.
namespace Zalvifen {
    public interface IRowCollection : IEnumerable<AttributeDef> {
        string Title { get; }
        string Key { get; }
        AttributeDef First { get; }
        AttributeDef Last { get; }
        /// <summary>
        /// IndexerName gives the indexer property the name AttributeAt instead of Item.
        /// </summary>
        [IndexerName("AttributeAt")]
        AttributeDef this[int elementIndex] { get; }
        int Size { get; }
        bool IsEmpty { get; }
    }
}
