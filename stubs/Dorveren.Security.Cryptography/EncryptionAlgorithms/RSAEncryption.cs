// Stand-in for the product maker's cryptography library, which can't be had here.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Dorveren.Security.Cryptography.EncryptionAlgorithms
{
    /// <summary>
    /// Encrypts strings with an RSA key kept in a named user key container, so
    /// the same key is used on every run.
    /// </summary>
    public class RSAEncryption
    {
        private const string Prefix = "RSA:";
        private const int KeySize = 2048;

        /// <summary>
        /// Encrypts a value, giving <c>RSA:</c> followed by the base64 ciphertext. A null value is
        /// encrypted as an empty string.
        /// </summary>
        /// <param name="value">The value to encrypt.</param>
        /// <param name="skipIfEncrypted">When true, a value that is already encrypted is returned as it is.</param>
        /// <returns>The encrypted value.</returns>
        public string Encrypt(string value, bool skipIfEncrypted)
        {
            if (skipIfEncrypted && IsEncrypted(value))
            {
                return value;
            }

            var csp = new CspParameters { KeyContainerName = "Dorveren.Security.Cryptography.RSAEncryption" };
            using (var rsa = new RSACryptoServiceProvider(KeySize, csp))
            {
                // OAEP with SHA-1 takes at most KeySize/8 - 42 bytes per block, so longer values
                // are encrypted block by block; an empty value still gives one block.
                var plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
                var block = KeySize / 8 - 42;
                var cipher = new List<byte>();
                for (int i = 0; i == 0 || i < plain.Length; i += block)
                {
                    var part = new byte[Math.Min(block, plain.Length - i)];
                    Array.Copy(plain, i, part, 0, part.Length);
                    cipher.AddRange(rsa.Encrypt(part, true));
                }

                return Prefix + Convert.ToBase64String(cipher.ToArray());
            }
        }

        private static bool IsEncrypted(string value)
        {
            if (value == null || !value.StartsWith(Prefix, StringComparison.Ordinal))
            {
                return false;
            }

            try
            {
                var length = Convert.FromBase64String(value.Substring(Prefix.Length)).Length;
                return length > 0 && length % (KeySize / 8) == 0;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
