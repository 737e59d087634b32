/*
 * Converts field values to and from bytes and protects them. Strings use UTF-8, and integers use
 * BinaryWriter's four-byte little-endian layout. Compress and Decompress run bytes through
 * DpapiProtector's Encrypt and Decrypt, and the Base64 methods chain UTF-8, that cipher and Base64
 * in opposite orders. EncryptWithKey and DecryptWithKey do the same with a StreamCipher built from
 * the key, and HexDump formats bytes as text.
 */
using System;
using System.IO;
using System.Text;

namespace Zalvifen
{
	public class ValueCodec
	{
		public ValueCodec() { }

		// Default encoding used.
		public static Encoding Utf8 {
			get { return Encoding.UTF8; }
		}

		// Convert dynamic value to byte array.
		public static byte[] ToBytes(string type, object value) {
			// The value is checked in order as a byte array, a string, then an int; any other
			// value, including null, gives null.
			byte[] bytes = value as byte[];
			if (bytes != null) return bytes;

			string text = value as string;
			if (text != null) return StringToBytes(text);

			if (value is int) return IntToBytes((int)value);

			return null;
		}

		// String to byte array.
		public static byte[] StringToBytes(string text) {
			return Utf8.GetBytes(text);
		}

		// Int to byte array.
		public static byte[] IntToBytes(int value) {
			// For example, 258 becomes the bytes 02 01 00 00.
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(value);
			writer.Close();
			return stream.ToArray();
		}
		
		public static object FromBytes(string type, byte[] data) {
			if (data == null) return null;

			// An unknown type gives null, and "image" returns the same array it was given.
			switch (type) {
				case "integer": return BytesToInt(data);
				case "string": case "memo": return BytesToString(data);
				case "image": return data;
			}
			return null;
		}

		// Byte array to string.
		public static string BytesToString(byte[] data) {
			return Utf8.GetString(data);
		}

		// Byte array to int.
		public static int BytesToInt(byte[] data) {
			MemoryStream stream = new MemoryStream(data);
			BinaryReader reader = new BinaryReader(stream);
			// Data shorter than four bytes makes ReadInt32 throw EndOfStreamException; any bytes
			// after the first four are ignored.
			int value = reader.ReadInt32();
			reader.Close();
			return value;
		}

		// Encrypts a byte array.
		public static byte[] Compress(byte[] data) {
			if (data == null) return null;

			ICipher cipher = new DpapiProtector(SortDirection.Ascending);
			return cipher.Encrypt(data);
		}

		// Decrypts a byte array.
		public static byte[] Decompress(byte[] data) {
			if (data == null) return null;

			ICipher cipher = new DpapiProtector(SortDirection.Ascending);
			return cipher.Decrypt(data);
		}

		// Encrypts a string.
		public static string CompressToBase64(string text) {
			if (text == null) return null;

			byte[] plain = StringToBytes(text);

			byte[] encrypted = Compress(plain);
			string result = Convert.ToBase64String(encrypted);

			return result;
		}

		// Decrypts a string.
		public static string DecompressFromBase64(string text) {
			if (text == null) return null;

			// Text that is not valid Base64 throws FormatException here.
			byte[] encrypted = Convert.FromBase64String(text);
			byte[] plain = Decompress(encrypted);
			string result = BytesToString(plain);

			return result;
		}

		// Encrypts a byte array.
		public static byte[] EncryptWithKey(string key, byte[] data) {
			if (data == null) return null;

			ICipher cipher = new StreamCipher(key);
			return cipher.Encrypt(data);
		}

		// Decrypts a byte array.
		public static byte[] DecryptWithKey(string key, byte[] data) {
			if (data == null) return null;

			ICipher cipher = new StreamCipher(key);
			return cipher.Decrypt(data);
		}

		// Dumps byte buffer.
		public static string HexDump(byte[] buffer, int width) {
			StringBuilder builder = new StringBuilder(buffer.Length*4);

			for (int index = 0; index < buffer.Length; index++) {
				// Width must be positive or the modulo throws DivideByZeroException; the bytes 0a
				// ff 01 at width 2 give "0a ff \n01 ".
				if (index > 0 && index%width == 0) builder.Append("\n");

				builder.Append(buffer[index].ToString("x2")).Append(" ");
			}

			return builder.ToString();
		}
	}
}
