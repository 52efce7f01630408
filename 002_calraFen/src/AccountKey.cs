/*
 * Keeps per-account passwords in an observable list and supplies the encryption keys derived from
 * them through AccountCipher. Each AccountKey caches one derived key along with the salt and
 * iteration count that produced it. KeyFor reuses that cache only when a file's salt and count
 * match it, and EnsureDerived fills the cache on first use. An entry whose account ID is
 * Guid.Empty holds a password that is not yet tied to an account.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using calraFen.Storage;

namespace calraFen
{
    public class AccountKey
    {
        internal string key = "";
        internal Guid accountID;

        internal byte[] salt;
        internal int iterations;
        internal byte[] derivedKey;

        /// <summary>
        /// Returns the cached key only when both the iteration count and the salt bytes equal the
        /// file's. Otherwise it derives a key from the password without caching it, or returns null
        /// when AccountCipher cannot derive synchronously, so callers must handle null.
        /// </summary>
        internal byte[] KeyFor(byte[] fileSalt, int fileIterations)
        {
            if (derivedKey != null && iterations == fileIterations
                && salt.AsSpan().SequenceEqual(fileSalt))
            {
                return derivedKey;
            }
            if (!AccountCipher.CanDeriveSynchronously)
            {
                return null;
            }
            return AccountCipher.DeriveKey(key, fileSalt, fileIterations);
        }

        /// <summary>
        /// Creates a new salt and derives the key at 600000 iterations only while nothing is
        /// cached. Later calls return the cached key and leave the salt unchanged.
        /// </summary>
        internal byte[] EnsureDerived()
        {
            if (derivedKey == null)
            {
                salt = AccountCipher.NewSalt();
                iterations = 600000;
                derivedKey = AccountCipher.DeriveKey(key, salt, iterations);
            }
            return derivedKey;
        }
    }

    public class AccountKeys : ObservableCollection<AccountKey>
    {
        public void Remove(Guid id)
        {
            // Walks backwards so that RemoveAt cannot shift an unvisited item into the current
            // index. Every entry with the ID is removed, not just the first.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].accountID == id)
                {
                    RemoveAt(i);
                }
            }
        }

        public bool HasKey(Guid id)
        {
            foreach (AccountKey k in this)
            {
                if (k.accountID == id)
                {
                    return true;
                }
            }
            return false;
        }
        internal bool KeyEquals(Guid id, string key)
        {
            foreach (AccountKey k in this)
            {
                if (k.accountID == id && k.key == key)
                {
                    return true;
                }
            }
            return false;
        }

        internal AccountKey Get(Guid id)
        {
            // Entries with an empty password are skipped, so an ID that has only such entries
            // throws just like an unknown ID.
            return this.FirstOrDefault(k => k.accountID == id && !string.IsNullOrEmpty(k.key))
                ?? throw new InvalidOperationException("AccountKey not found to Encrypt content.");
        }
        /// <summary>
        /// Set or change password for an account
        /// </summary>
        public void SetPassword(Guid id, string password)
        {
            SetPassword(id, new AccountKey() { accountID = id, key = password });
        }

        /// <summary>
        /// Sibling of SetPassword that pre-seeds the derived key, so a later save
        /// skips the (expensive) derivation.
        /// </summary>
        public void SetPassword(Guid id, string password, byte[] salt, byte[] derivedKey)
        {
            // Uses the same 600000 iterations as EnsureDerived, so KeyFor returns this seeded key
            // when a file carries that count and this salt.
            SetPassword(id, new AccountKey()
            {
                accountID = id,
                key = password,
                salt = salt,
                iterations = 600000,
                derivedKey = derivedKey
            });
        }

        private void SetPassword(Guid id, AccountKey key)
        {
            // Removing before adding leaves exactly one entry for the ID.
            Remove(id);
            Add(key);
        }

        public void AddPending(string password, byte[] salt, int iterations, byte[] derivedKey)
        {
            Add(new AccountKey()
            {
                accountID = Guid.Empty,
                key = password,
                salt = salt,
                iterations = iterations,
                derivedKey = derivedKey
            });
        }

        public void RemovePending()
        {
            Remove(Guid.Empty);
        }
    }
}
