/*
 * Saves and loads byte arrays keyed by Guid and attribute; DeleteBlob takes only the Guid.
 */
using System;

namespace Zalvifen {
    public interface IBinaryStore {
        void SaveBlob(Guid id, ClassifiedAttribute attribute, Byte[] data);
        Byte[] LoadBlob(Guid id, ClassifiedAttribute attribute);
        void DeleteBlob(Guid id);
    }
}
