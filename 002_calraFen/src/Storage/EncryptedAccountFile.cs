using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace calraFen.Storage
{
    /// <summary>
    /// A password-protected account file: the account written as usual, encrypted with AES-GCM under
    /// the key of its password, inside an <c>EncodedAccount</c> element that names the account.
    /// </summary>
    /// <remarks>
    /// The element carries the salt and iterations the key is derived with, the nonce and the
    /// authentication tag as attributes and the encrypted account as its text, all in Base64.
    /// </remarks>
    internal sealed class EncryptedAccountFile
    {
        private const string SaltAttribute = "Salt";
        private const string IterationsAttribute = "Iterations";
        private const string NonceAttribute = "Nonce";
        private const string TagAttribute = "Tag";

        private readonly byte[] salt;
        private readonly int iterations;
        private readonly byte[] nonce;
        private readonly byte[] tag;
        private readonly byte[] cipherText;

        // The key the file was last opened with.
        private byte[]? openedWith;

        private EncryptedAccountFile(string accountName, byte[] salt, int iterations, byte[] nonce, byte[] tag, byte[] cipherText)
        {
            AccountName = accountName;
            this.salt = salt;
            this.iterations = iterations;
            this.nonce = nonce;
            this.tag = tag;
            this.cipherText = cipherText;
        }

        /// <summary>The account's name, readable without the password.</summary>
        public string AccountName { get; }

        /// <summary>
        /// Encrypts <paramref name="content"/> with the account's key and writes it into the open
        /// <c>EncodedAccount</c> element.
        /// </summary>
        public static void WriteContent(XmlWriter writer, AccountKey key, byte[] content)
        {
            byte[] derived = key.EnsureDerived();
            // A fresh random nonce on every write, since GCM must never use a nonce twice under
            // one key.
            byte[] nonce = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
            byte[] tag = new byte[AesGcm.TagByteSizes.MaxSize];
            // GCM leaves the length unchanged, so the cipher text is as long as the content.
            byte[] cipherText = new byte[content.Length];
            using (var aes = new AesGcm(derived, tag.Length))
            {
                aes.Encrypt(nonce, content, cipherText, tag);
            }

            // The key's own salt and iterations are written, so reading the file derives the same
            // key.
            writer.WriteAttributeString(SaltAttribute, Convert.ToBase64String(key.salt));
            writer.WriteAttributeString(IterationsAttribute, XmlConvert.ToString(key.iterations));
            writer.WriteAttributeString(NonceAttribute, Convert.ToBase64String(nonce));
            writer.WriteAttributeString(TagAttribute, Convert.ToBase64String(tag));
            // The text comes after every attribute, as the writer allows no attribute once content
            // has started.
            writer.WriteString(Convert.ToBase64String(cipherText));
        }

        /// <summary>The encrypted account the reader starts with; null when it holds none that can be read.</summary>
        public static EncryptedAccountFile? Read(XmlReader reader)
        {
            try
            {
                // Any other root gives null, so the caller can go on reading the file as an
                // unencrypted account.
                if (reader.MoveToContent() != XmlNodeType.Element || reader.Name != "EncodedAccount")
                {
                    return null;
                }

                string accountName = reader.GetAttribute("Accountname") ?? "";
                string? salt = reader.GetAttribute(SaltAttribute);
                string? iterations = reader.GetAttribute(IterationsAttribute);
                string? nonce = reader.GetAttribute(NonceAttribute);
                string? tag = reader.GetAttribute(TagAttribute);
                // A file missing any of these is treated as one that cannot be read, not as an
                // error.
                if (salt is null || iterations is null || nonce is null || tag is null)
                {
                    return null;
                }

                // Reads the text and moves past the element.
                string cipherText = reader.ReadElementContentAsString();
                return new EncryptedAccountFile(accountName, Convert.FromBase64String(salt), XmlConvert.ToInt32(iterations),
                    Convert.FromBase64String(nonce), Convert.FromBase64String(tag), Convert.FromBase64String(cipherText.Trim()));
            }
            catch (Exception exc) when (exc is XmlException or FormatException or OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// The passwords known already that may open the file, tried before anybody is asked: the one
        /// given in advance first, then those of the accounts open.
        /// </summary>
        public IReadOnlyList<AccountKey> Candidates(AccountKeys keys)
            => keys.Where(k => !string.IsNullOrEmpty(k.key))
                .OrderBy(k => k.accountID != Guid.Empty)
                .ToList();

        /// <summary>
        /// The account written in the file, decrypted with the candidate's password; null when that
        /// password's key cannot be derived right now.
        /// </summary>
        /// <exception cref="CryptographicException">the password is not the file's</exception>
        public byte[]? Decrypt(AccountKey candidate)
        {
            // The key is derived for this file's salt and iterations, not the candidate's own.
            byte[]? key = candidate.KeyFor(salt, iterations);
            if (key is null)
            {
                return null;
            }

            byte[] plain = new byte[cipherText.Length];
            using (var aes = new AesGcm(key, tag.Length))
            {
                // A tag that does not match throws CryptographicException; plain is then not
                // returned and openedWith stays as it was.
                aes.Decrypt(nonce, cipherText, tag, plain);
            }

            // Remembered only after a successful decryption, for KeyAfterOpening.
            openedWith = key;
            return plain;
        }

        /// <summary>
        /// The key the opened account keeps: the password that opened it, with the key derived for
        /// this file, so saving the account needs no new derivation.
        /// </summary>
        public AccountKey KeyAfterOpening(Guid accountId, AccountKey candidate) => new AccountKey
        {
            accountID = accountId,
            key = candidate.key,
            salt = salt,
            iterations = iterations,
            derivedKey = openedWith ?? candidate.KeyFor(salt, iterations)
        };
    }
}
