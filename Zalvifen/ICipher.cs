/*
 * Declares byte-array Encrypt and Decrypt operations behind one interface.
 */
using System;

namespace Zalvifen {
    public interface ICipher {
        Byte[] Encrypt(Byte[] data);
        Byte[] Decrypt(Byte[] data);
    }
}
