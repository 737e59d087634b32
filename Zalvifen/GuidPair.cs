/*
 * A KeyPair built from two Guid values, which are passed to the base unchanged.
 */
using System;

namespace Zalvifen
{
    public class GuidPair : KeyPair
    {
        public GuidPair(Guid id1, Guid id2)
            : base(id1, id2)
        {
        }
    }
}
