/*
 * Delegate type for any parameterless method that returns a Guid.
 */
using System;
namespace Zalvifen {
    public delegate Guid GuidProvider();
}
