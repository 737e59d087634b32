/*
 * Contract that turns a keyed object into bytes, and bytes back.
 */
namespace Zalvifen {
    public interface IBinaryCodec {
        byte[] Encrypt(string key, object value);
        object Decrypt(string key, byte[] data);
    }
}
