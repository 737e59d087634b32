using System;
using System.Security.Cryptography;

namespace Zalvifen
{
	/// <summary>
	/// AES on single 16-byte blocks (ECB, no padding), as StreamCipher uses it. None, Single and
	/// Multiple select 128-, 192- and 256-bit keys; the key is the SHA-256 digest of the UTF-8 key
	/// text, cut to that length.
	/// </summary>
	public class BlockCipher
	{
		public const int BlockSize = 16;

		public ICryptoTransform Encryptor;
		public ICryptoTransform Decryptor;

		public BlockCipher(SelectionMode2 keySize, string keyText)
		{
			int keyBits = keySize == SelectionMode2.Multiple ? 256 : keySize == SelectionMode2.Single ? 192 : 128;
			byte[] key = new byte[keyBits / 8];
			using (SHA256 sha = SHA256.Create())
			{
				Array.Copy(sha.ComputeHash(ValueCodec.StringToBytes(keyText)), key, key.Length);
			}

			Rijndael algorithm = Rijndael.Create();
			algorithm.BlockSize = BlockSize * 8;
			algorithm.Mode = CipherMode.ECB;
			algorithm.Padding = PaddingMode.None;
			algorithm.Key = key;
			Encryptor = algorithm.CreateEncryptor();
			Decryptor = algorithm.CreateDecryptor();
		}

		/// <summary>
		/// Encrypts the first 16 bytes of input into the first 16 bytes of output.
		/// </summary>
		public void EncryptBlock(byte[] input, byte[] output)
		{
			Encryptor.TransformBlock(input, 0, BlockSize, output, 0);
		}

		public void DecryptBlock(byte[] input, byte[] output)
		{
			Decryptor.TransformBlock(input, 0, BlockSize, output, 0);
		}
	}
}
