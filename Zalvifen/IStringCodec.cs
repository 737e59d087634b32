/*
 * String contract for encoding, decoding, removal, position lookup and normalizing.
 */
namespace Zalvifen {
    public interface IStringCodec {
        string Encode(string text);
        string Decode(string text);
        void Remove(string text);
        int IndexOf(string text);
        string Normalize(string text);
    }
}
