/*
 * Encrypts bytes or streams in a framed format: an 8-byte length prefix, then 16-byte encrypted
 * blocks, each carrying 12 data bytes and 4 random bytes. Decryption uses the prefix to keep only
 * real data bytes. For 30 input bytes the output is 8 + 3 × 16 = 56 bytes, with blocks holding 12,
 * 12 and 6 data bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Zalvifen
{
	/// <summary>
	/// Symmetric key encrypter for any text or binary data, processed in blocks of 16 bytes.
	/// </summary>
	public class StreamCipher : ICipher
	{
		public BlockCipher Cipher;

		public StreamCipher( string keyText )
		{
			Cipher = new BlockCipher( SelectionMode2.Single, keyText );
		}

		public byte[] Encrypt( byte[] data )
		{
			MemoryStream input = new MemoryStream( data );
			MemoryStream output = new MemoryStream();
			EncryptStream( input, output );
			// ToArray still works after EncryptStream has closed the output stream.
			return output.ToArray();
		}

		public void EncryptStream( Stream input, Stream output )
		{
			BinaryReader reader = new BinaryReader( input );
			BinaryWriter writer = new BinaryWriter( output );
			byte[] plainBlock = new byte[16];
			byte[] cipherBlock = new byte[16];
			// The length is written first as a long, which needs a seekable input; an empty input
			// yields just this prefix.
			writer.Write( input.Length );

			long processed = 0 ;
			byte[] padBytes = new byte[4];
			using( RandomNumberGenerator random = RandomNumberGenerator.Create() )
			{
				while( processed < input.Length )
				{
					int read = reader.Read( plainBlock, 0, 12 );
					// The pad writer writes straight into bytes 12 to 15 of plainBlock, so the
					// random bytes become part of the encrypted block.
					MemoryStream padStream = new MemoryStream( plainBlock, 12, 4 );
					BinaryWriter padWriter = new BinaryWriter( padStream );
					random.GetBytes( padBytes );
					padWriter.Write( padBytes );
					padWriter.Close();
					Cipher.EncryptBlock( plainBlock, cipherBlock );
					writer.Write( cipherBlock );
					processed += read;
				}
			}
			// Closing the reader and writer also closes the caller's input and output streams.
			reader.Close();
			writer.Close();
		}

		public byte[] Decrypt( byte[] data )
		{
			MemoryStream input = new MemoryStream( data );
			MemoryStream output = new MemoryStream();
			DecryptStream( input, output );
			return output.ToArray();
		}

		public void DecryptStream( Stream input, Stream output )
		{
			BinaryReader reader = new BinaryReader( input );
			BinaryWriter writer = new BinaryWriter( output );
			byte[] plainBlock = new byte[16];
			byte[] cipherBlock = new byte[16];
			long remaining = reader.ReadInt64();
			for( ; remaining > 0; )
			{
				int count = reader.Read( cipherBlock, 0, 16 );
				if( count == 0 )
					throw new FormattedException3( "Input stream seems to be corrupted.", new object[0] );
				Cipher.DecryptBlock( cipherBlock, plainBlock );
				count -= 4; //to remove pseuso random characters
				if( remaining < count ) //if input is not devisable by 16
					count = ( int )remaining;
				writer.Write( plainBlock, 0, count );
				remaining -= count;
			}
			reader.Close();
			writer.Close();
		}
	}
}
