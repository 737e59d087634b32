/*
 * Two selection modes; Single is zero and therefore the default.
 */
using System;

namespace Zalvifen {
    public enum SelectionKind {
        Single,
        Multiple,
    }
}
