using System.Globalization;
using System.Text;
using System.Text.Json;
using Alnerel.Routex.Client.Attestation;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using SHA256 = System.Security.Cryptography.SHA256;

namespace Alnerel.Routex.Client.Crypto;

/// <summary>
/// Settles keys with the service's attested system: the client sends an X25519 public key, the service answers
/// with an attestation report that binds a box sealed to that key, which holds the service's public key and the
/// session id. Messages are sealed to a key with an ephemeral X25519 key, HKDF-BLAKE2b and ChaCha20-Poly1305.
/// </summary>
internal sealed class KeySettlement : IDisposable
{
    /// <summary>
    /// X25519 public keys are 32 bytes. Every sealed message starts with the sender's ephemeral key
    /// of this length.
    /// </summary>
    private const int PublicKeyLength = 32;

    /// <summary>
    /// The service's release signing keys (Ed25519) by key id, the base64 SHA-256 of the key.
    /// </summary>
    private static readonly Dictionary<string, byte[]> s_signingKeys = new(StringComparer.Ordinal)
    {
        ["AhrUXsV/XAvIE24RQ/Vt/zXoLodvjXoWD2fhLGuRM7U="] =
            Convert.FromBase64String("ZbxMIfWbKk/WtX0xRIVX6Htb0RXvJMPXUoygw+xvtOI="),
        ["D30zRYe8Ug9732b4Pe2BAwWAXn/T5Nss2HJOp3kLC1w="] =
            Convert.FromBase64String("CMtrYRGMEPAdxWgas3NWAtJJa9MuIlmudcF+1wyFaiU="),
    };

    private static readonly SecureRandom s_random = new();

    private readonly Uri _url;
    private readonly Func<HttpResponseMessage, Task> _throwResponseError;
    private readonly Dictionary<string, byte[]> _signingKeys;
    /// <summary>
    /// Each instance has its own key pair, and the settled server key and session id are bound to
    /// it.
    /// </summary>
    private readonly X25519PrivateKeyParameters _secretKey = new(s_random);
    private readonly byte[] _publicKey;
    private readonly SemaphoreSlim _settling = new(1, 1);
    /// <summary>
    /// Volatile so the lock-free read in GetServerKeyAsync sees a key that another thread has fully
    /// settled.
    /// </summary>
    private volatile ServerKey? _serverKey;
    private SystemVersion? _systemVersion;

    internal KeySettlement(Uri keySettlementUrl, Func<HttpResponseMessage, Task> throwResponseError,
        Dictionary<string, byte[]>? signingKeys)
    {
        _url = keySettlementUrl;
        _throwResponseError = throwResponseError;
        // A null map falls back to the built-in release keys.
        _signingKeys = signingKeys ?? s_signingKeys;
        _publicKey = _secretKey.GeneratePublicKey().GetEncoded();
    }

    /// <summary>
    /// The attested system version, once the keys are settled.
    /// </summary>
    internal SystemVersion? SystemVersion() => _systemVersion;

    internal async Task<string> GetBase64SessionIdAsync(HttpClient httpClient, Dictionary<string, string> headers,
        CancellationToken ct) =>
        (await GetServerKeyAsync(httpClient, headers, ct).ConfigureAwait(false)).SessionId;

    /// <summary>
    /// Seals <paramref name="plain"/> to the service's settled key.
    /// </summary>
    internal async Task<byte[]> SealAsync(byte[] plain, HttpClient httpClient, Dictionary<string, string> headers,
        CancellationToken ct) =>
        Seal((await GetServerKeyAsync(httpClient, headers, ct).ConfigureAwait(false)).PublicKey, plain);

    /// <summary>
    /// Opens a message that was sealed to this settlement's key.
    /// </summary>
    internal byte[] Unseal(byte[] sealedMessage) => Unseal(_secretKey, _publicKey, sealedMessage);

    /// <summary>
    /// Opens a message that was sealed to <paramref name="publicKey"/>, the public key of <paramref name="secretKey"/>.
    /// </summary>
    internal static byte[] Unseal(X25519PrivateKeyParameters secretKey, byte[] publicKey, byte[] sealedMessage)
    {
        // A message shorter than 32 bytes throws here. A wrong key or a tampered body throws from
        // DoFinal when the tag check fails.
        var ephemeralPublicKey = sealedMessage.AsSpan(0, PublicKeyLength).ToArray();
        // When opening, the peer is the sender's ephemeral key. The HKDF info is that key followed
        // by our own public key, exactly as Seal built it.
        var cipher = CreateCipher(false, secretKey, ephemeralPublicKey, ephemeralPublicKey, publicKey);
        var plain = new byte[cipher.GetOutputSize(sealedMessage.Length - PublicKeyLength)];
        var length = cipher.ProcessBytes(sealedMessage, PublicKeyLength, sealedMessage.Length - PublicKeyLength,
            plain, 0);
        length += cipher.DoFinal(plain, length);
        // The buffer is sized by GetOutputSize, and only the bytes actually written are returned.
        return plain.AsSpan(0, length).ToArray();
    }

    /// <summary>
    /// Seals <paramref name="plain"/> to <paramref name="recipientPublicKey"/>: the ephemeral public key followed
    /// by the ciphertext and its tag.
    /// </summary>
    internal static byte[] Seal(byte[] recipientPublicKey, byte[] plain)
    {
        // Each message gets a new ephemeral key. Key and nonce are both derived from it, so no key
        // and nonce pair repeats.
        var ephemeralSecretKey = new X25519PrivateKeyParameters(s_random);
        var ephemeralPublicKey = ephemeralSecretKey.GeneratePublicKey().GetEncoded();
        var cipher = CreateCipher(true, ephemeralSecretKey, recipientPublicKey, ephemeralPublicKey,
            recipientPublicKey);
        // Layout: the 32-byte ephemeral key, then the ciphertext, then the 16-byte tag.
        var sealedMessage = new byte[PublicKeyLength + cipher.GetOutputSize(plain.Length)];
        ephemeralPublicKey.CopyTo(sealedMessage, 0);
        var length = cipher.ProcessBytes(plain, 0, plain.Length, sealedMessage, PublicKeyLength);
        cipher.DoFinal(sealedMessage, PublicKeyLength + length);
        return sealedMessage;
    }

    public void Dispose() => _settling.Dispose();

    private async Task<ServerKey> GetServerKeyAsync(HttpClient httpClient, Dictionary<string, string> headers,
        CancellationToken ct)
    {
        // Once a key is settled it is returned without taking the lock.
        if (_serverKey is { } serverKey)
        {
            return serverKey;
        }
        // Only one settlement runs at a time. Callers that waited find the key already set and
        // reuse it through ??=.
        await _settling.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            // A failed settlement leaves _serverKey null, so the next call starts over.
            return _serverKey ??= await SettleAsync(httpClient, headers, ct).ConfigureAwait(false);
        }
        finally
        {
            _settling.Release();
        }
    }

    private async Task<ServerKey> SettleAsync(HttpClient httpClient, Dictionary<string, string> headers,
        CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, _url);
        foreach (var (name, value) in headers)
        {
            request.Headers.TryAddWithoutValidation(name, value);
        }
        request.Content = new StringContent(
            JsonSerializer.Serialize(new { publicKey = Base64Helpers.Encode(_publicKey) }),
            Encoding.UTF8, "application/json");

        HttpResponseMessage response;
        try
        {
            response = await httpClient.SendAsync(request, ct).ConfigureAwait(false);
        }
        catch (HttpRequestException e)
        {
            throw new RequestException(e.Message, e);
        }
        using (response)
        {
            // Statuses of 400 and above go to the error callback before any body is parsed.
            if ((int)response.StatusCode >= 400)
            {
                await _throwResponseError(response).ConfigureAwait(false);
            }

            using var document = JsonDocument.Parse(
                await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false));
            var root = document.RootElement;
            var chachaBox = Base64Helpers.Decode(root.GetProperty("chachaBox").GetString()!);
            var systemVersion = root.GetProperty("systemVersion");
            // Attestation is checked before the box is opened or the system version stored, so
            // nothing from an unverified response is kept.
            VerifyAttestation(
                Base64Helpers.Decode(root.GetProperty("attestationReport").GetString()!),
                root.GetProperty("vcek").GetString()!,
                chachaBox,
                systemVersion);

            // The box is sealed to this instance's public key, so only _secretKey opens it.
            using var box = JsonDocument.Parse(Unseal(chachaBox));
            _systemVersion = Models.SystemVersion.Parse(systemVersion);
            return new ServerKey(
                Base64Helpers.Decode(box.RootElement.GetProperty("publicKey").GetString()!),
                box.RootElement.GetProperty("sessionId").GetString()!);
        }
    }

    /// <summary>
    /// The report must be signed by a genuine AMD VCEK, carry the hash of the sealed box in its report data, and
    /// measure the system whose version one of the signing keys signed.
    /// </summary>
    private void VerifyAttestation(byte[] report, string vcekPem, byte[] chachaBox, JsonElement systemVersion)
    {
        ReportVerifier.Verify(report, vcekPem);

        // The first 32 bytes of report data must be the SHA-256 of the sealed box. This ties the
        // box, and the server key inside it, to this report.
        if (!report.AsSpan(ReportVerifier.ReportDataOffset, 32).SequenceEqual(SHA256.HashData(chachaBox)))
        {
            throw new AttestationException("Data in attestation report doesn't match the settlement box");
        }

        var launchMeasurement = Base64Helpers.Decode(systemVersion.GetProperty("launchMeasurement").GetString()!);
        // Signed input: kind, generation, createdAt and ref, joined as UTF-8 text with no
        // separators, followed by the raw measurement bytes.
        var input = Encoding.UTF8.GetBytes(
                systemVersion.GetProperty("kind").GetString()
                + systemVersion.GetProperty("generation").GetInt32().ToString(CultureInfo.InvariantCulture)
                // The signature input writes UTC as +00:00.
                + systemVersion.GetProperty("createdAt").GetString()!.Replace("Z", "+00:00", StringComparison.Ordinal)
                + systemVersion.GetProperty("ref").GetString())
            .Concat(launchMeasurement)
            .ToArray();
        var signature = systemVersion.GetProperty("signature");
        // An unknown key id fails the settlement. It is never treated as unsigned.
        if (!_signingKeys.TryGetValue(signature.GetProperty("keyId").GetString()!, out var signingKey))
        {
            throw new AttestationException("The system version's signature key is unknown");
        }
        var verifier = new Ed25519Signer();
        verifier.Init(false, new Ed25519PublicKeyParameters(signingKey));
        verifier.BlockUpdate(input, 0, input.Length);
        if (!verifier.VerifySignature(Base64Helpers.Decode(signature.GetProperty("value").GetString()!)))
        {
            throw new AttestationException("Invalid system version signature");
        }

        // Measurement is compared last, so only a measurement whose signature verified can match.
        if (!report.AsSpan(ReportVerifier.MeasurementOffset, ReportVerifier.MeasurementLength)
                .SequenceEqual(launchMeasurement))
        {
            throw new AttestationException("Reported measurement doesn't match expected measurement");
        }
    }

    /// <summary>
    /// ChaCha20-Poly1305 keyed by HKDF-BLAKE2b over the X25519 shared secret; the ephemeral and the recipient's
    /// public keys are the HKDF info, and their BLAKE2b-96 hash is the nonce.
    /// </summary>
    internal static ChaCha20Poly1305 CreateCipher(bool forEncryption, X25519PrivateKeyParameters secretKey,
        byte[] peerPublicKey, byte[] ephemeralPublicKey, byte[] recipientPublicKey)
    {
        var sharedSecret = new byte[X25519PrivateKeyParameters.SecretSize];
        var agreement = new X25519Agreement();
        agreement.Init(secretKey);
        agreement.CalculateAgreement(new X25519PublicKeyParameters(peerPublicKey), sharedSecret, 0);

        // The info is the ephemeral key followed by the recipient key, 64 bytes in all. The HKDF
        // salt is empty.
        var info = ephemeralPublicKey.Concat(recipientPublicKey).ToArray();
        var hkdf = new HkdfBytesGenerator(new Blake2bDigest(512));
        hkdf.Init(new HkdfParameters(sharedSecret, Array.Empty<byte>(), info));
        var key = new byte[32];
        hkdf.GenerateBytes(key, 0, key.Length);

        // A 96-bit BLAKE2b digest gives the 12-byte nonce that ChaCha20-Poly1305 takes.
        var nonceDigest = new Blake2bDigest(96);
        nonceDigest.BlockUpdate(info, 0, info.Length);
        var nonce = new byte[nonceDigest.GetDigestSize()];
        nonceDigest.DoFinal(nonce, 0);

        var cipher = new ChaCha20Poly1305();
        // A 128-bit tag, so each sealed message carries 16 bytes of tag.
        cipher.Init(forEncryption, new AeadParameters(new KeyParameter(key), 128, nonce));
        return cipher;
    }

    private sealed record ServerKey(byte[] PublicKey, string SessionId);
}
