using System.IO;
using System.Text;
using System.IO.Compression;
using System.Security.Cryptography;

namespace Zalvifen
{
    /// <summary>
    /// Encrypts and compresses text payloads.
    /// </summary>
    public class PayloadCodec
    {
        #region Fields

        /// <summary>
        /// KeySize 256 needs a 32-byte key, and BlockSize 256 needs a 32-byte Iv. Both codec
        /// methods share these arrays.
        /// </summary>
        public static readonly byte[] Key = new byte[32];


        public static readonly byte[] Iv = new byte[32];


        #endregion

        #region Methods

        /// <summary>
        /// Decrypts and decompresses the data read from the supplied stream.
        /// </summary>
        public static string DecodeStream(Stream input)
        {
            // A 256-bit block is used rather than the 128-bit AES block. Data round-trips only
            // when key size, block size and padding match EncodeStream.
            Rijndael algorithm = Rijndael.Create();
            algorithm.KeySize = 256;
            algorithm.BlockSize = 256; //Block size = 256 bits = 32 bytes; Key size = 256 bits = 32 bytes
            algorithm.Padding = PaddingMode.PKCS7;

            CryptoStream cryptoStream = null;
            GZipStream zipStream = null;
            StreamReader reader = null;

            try
            {
                Stream stream = input;

                //wrap input stream in Crypto Stream
                stream = cryptoStream = new CryptoStream(stream, algorithm.CreateDecryptor(Key, Iv), CryptoStreamMode.Read);

                //wrap input stream in GZip Stream
                stream = zipStream = new GZipStream(stream, CompressionMode.Decompress);

                //wrap input stream in Reader
                reader = new StreamReader(stream, Encoding.UTF8);

                return reader.ReadToEnd();
            }
            finally
            {
                // Closing the reader also closes the wrapped streams and the caller's input; the
                // later Close calls repeat it.
                if (reader != null) reader.Close();
                if (zipStream != null) zipStream.Close();
                if (cryptoStream != null) cryptoStream.Close();
            }


        }//end method

        /// <summary>
        /// Encrypts data using the Rinjdael algorithm and writes the output to the supplied stream.
        /// </summary>
        /// <param name="data">Data to encrypt</param>
        /// <param name="output">Stream to write output to</param>
        public static void EncodeStream(string data, Stream output)
        {
            Rijndael algorithm = Rijndael.Create();
            algorithm.KeySize = 256;
            algorithm.BlockSize = 256; //Block size = 256 bits = 32 bytes; Key size = 256 bits = 32 bytes
            algorithm.Padding = PaddingMode.PKCS7;

            CryptoStream cryptoStream = null;
            GZipStream zipStream = null;
            StreamWriter writer = null;

            try
            {
                Stream stream = output;

                //wrap output stream in Crypto Stream
                stream = cryptoStream = new CryptoStream(stream, algorithm.CreateEncryptor(Key, Iv), CryptoStreamMode.Write);

                //wrap output stream in GZip Stream
                stream = zipStream = new GZipStream(stream, CompressionMode.Compress);

                //wrap output stream in Writer
                writer = new StreamWriter(stream, ValueCodec.Utf8);

                writer.Write(data);
            }
            finally
            {
                // Closing the writer first flushes the gzip footer through the crypto stream,
                // which then writes the final padded block. Without this the output cannot be
                // decoded. The caller's output stream is closed as well.
                if (writer != null) writer.Close();
                if (zipStream != null) zipStream.Close();
                if (cryptoStream != null) cryptoStream.Close();
            }

        }//end method


        #endregion

    }//end class
}//end namespace
