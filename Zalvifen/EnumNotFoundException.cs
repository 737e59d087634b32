/*
 * A serializable exception for an enum name absent from a parent's AttributeEnums collection; the
 * base fills the enum name and parent into the message format.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen {
    [Serializable]
    public class EnumNotFoundException : FormattedException3 {
        public EnumNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) {

        }

        public EnumNotFoundException(System.Object enumname, System.Object parent)
            : base("Enum {0} not found in {1}'s AttributeEnums collection.", new object[] {
                enumname, parent
            }) {
        }
    }
}
