/*
 * Six column kinds valued 0 to 5; Name is the default.
 */
using System;

namespace Zalvifen {
    public enum ColumnKind {
        Name,
        Size,
        Type,
        Modified,
        Created,
        Attributes,
    }
}
