/*
 * Encrypts values under the newest of several passwords and prefixes the result with a header
 * holding the password count. Decrypt uses that header to pick the matching older password after
 * new ones are appended.
 */
using System;

namespace Zalvifen
{
    public class PasswordEncryptor : IBinaryCodec
    {
        public string[] Passwords;

        public PasswordEncryptor(params string[] passwords)
        {
            Passwords = passwords;
        }

        public string CurrentPassword
        {
            get
            {
                // The last password is the current one; at least one must be supplied.
                return Passwords[Passwords.Length - 1];
            }
        }

        public byte[] Encrypt(string name, object value)
        {
            byte[] data = ValueCodec.ToBytes(name, value);

            if (data == null)
                return null;

            data = ValueCodec.EncryptWithKey(CurrentPassword, data);

            byte[] band = ValueCodec.IntToBytes(Passwords.Length);
            byte[] result = new byte[band.Length + data.Length];

            Array.Copy(band, 0, result, 0, band.Length);
            Array.Copy(data, 0, result, band.Length, data.Length);

            return result;
        }

        public object Decrypt(string name, byte[] data)
        {
            if (data == null || data.Length < 4)
                return null;

            // The header is a 1-based password index: with three passwords, data written by
            // Encrypt carries 3 and is decrypted with Passwords[2]. A header of 0, or one above
            // the count, falls outside the array.
            int n = ValueCodec.BytesToInt(data);
            byte[] remain = new byte[data.Length - 4];
            Array.Copy(data, 4, remain, 0, remain.Length);

            remain = ValueCodec.DecryptWithKey(Passwords[n - 1], remain);
            object o = ValueCodec.FromBytes(name, remain);

            return o;
        }
    }
}
