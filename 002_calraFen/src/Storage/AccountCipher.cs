using System;
using System.Security.Cryptography;

namespace calraFen.Storage
{
    /// <summary>
    /// The key of a password-protected account file: derived from the password with PBKDF2 (SHA-256)
    /// over a salt of its own per file.
    /// </summary>
    internal static class AccountCipher
    {
        /// <summary>The length of a derived key: AES-256.</summary>
        internal const int KeyLength = 32;

        /// <summary>
        /// Sixteen random bytes for each file, so two files with the same password still get
        /// different keys.
        /// </summary>
        private const int SaltLength = 16;

        /// <summary>
        /// Whether a key can be derived while the caller waits - not in a browser, whose cryptography
        /// only answers asynchronously; there the key must be derived beforehand.
        /// </summary>
        internal static bool CanDeriveSynchronously => !OperatingSystem.IsBrowser();

        /// <summary>
        /// The same password, salt and iterations always give the same 32 bytes, which is why salt
        /// and iterations are kept with the file.
        /// </summary>
        internal static byte[] DeriveKey(string password, byte[] salt, int iterations)
            => Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, KeyLength);

        internal static byte[] NewSalt() => RandomNumberGenerator.GetBytes(SaltLength);
    }
}
