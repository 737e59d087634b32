/*
 * Read-only lookup of ExpressionDefinition by Guid, exposed to other languages as DefinitionAt.
 */
using System;
using System.Runtime.CompilerServices;
namespace Zalvifen {
    public interface IGuidIndexed {
        [IndexerName("DefinitionAt")]
        ExpressionDefinition this[Guid id] { get; }
    }
}
