/*
 * Defines bit flags for read, write, create and delete access, plus two combined masks made by
 * OR-ing pairs of those flags.
 */
using System;

namespace Zalvifen
{
    public class AccessFlags2
    {
        public AccessFlags2()
        { }

        /// contants
        public const Int32 AccessRead = 0x0001;
        public const Int32 AccessWrite = 0x0002;
        public const Int32 AccessCreate = 0x0004;
        public const Int32 AccessDelete = 0x0008;
        public const Int32 AccessReadWrite = AccessRead | AccessWrite;
        public const Int32 AccessCreateDelete = AccessCreate | AccessDelete;
    }

}
