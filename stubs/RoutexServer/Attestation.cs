// Stands in for the open-banking service's attested system: the sealed boxes of its key settlement, its AMD SEV-SNP
// attestation report with the VCEK certificate, and its signed system version. No AMD processor signs anything here:
// the report is signed with a VCEK certificate that this program makes and signs itself, so a client that checks the
// VCEK against AMD's certificate chain (as 001_RoutexClient does) refuses it.
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Alnerel.Routex.Client.Crypto;
using SHA256 = System.Security.Cryptography.SHA256;

namespace RoutexServer;

/// <summary>
/// Sealed boxes as the service makes them: an ephemeral X25519 key, HKDF-BLAKE2b and ChaCha20-Poly1305, the ephemeral
/// public key in front of the ciphertext.
/// </summary>
internal static class Box
{
    internal static readonly SecureRandom Random = new();

    internal static X25519PrivateKeyParameters NewKey() => new(Random);

    internal static byte[] Seal(byte[] recipientPublicKey, byte[] plain) => KeySettlement.Seal(recipientPublicKey, plain);

    internal static byte[] Unseal(X25519PrivateKeyParameters secretKey, byte[] sealedMessage) =>
        KeySettlement.Unseal(secretKey, secretKey.GeneratePublicKey().GetEncoded(), sealedMessage);
}

/// <summary>
/// The stand-in's attestation: a Milan-type SEV-SNP report that carries the hash of the settlement box and the launch
/// measurement of the system version, signed by the stand-in's own VCEK; and the system version, signed by the stand-in's
/// own release key. Both are well-formed, neither is genuine.
/// </summary>
internal sealed class Attestation
{
    private const int ReportLength = 1184;
    private const int SignedLength = 672;

    // The platform's security patch levels, in the VCEK's extensions and in the report alike.
    private const byte Bootloader = 4, Tee = 0, Snp = 0x1b, Microcode = 0xde;

    private readonly AsymmetricCipherKeyPair _vcekKeys;
    private readonly byte[] _launchMeasurement;

    internal Attestation()
    {
        var generator = new ECKeyPairGenerator("EC");
        generator.Init(new ECKeyGenerationParameters(SecObjectIdentifiers.SecP384r1, Box.Random));
        _vcekKeys = generator.GenerateKeyPair();
        VcekPem = MakeVcekPem(_vcekKeys);

        _launchMeasurement = new byte[48];
        Box.Random.NextBytes(_launchMeasurement);
        SystemVersion = MakeSystemVersion(_launchMeasurement);
    }

    /// <summary>The VCEK certificate (PEM) whose key signs the reports.</summary>
    internal string VcekPem { get; }

    /// <summary>The system version (generation 1), signed with the stand-in's release key.</summary>
    internal JsonObject SystemVersion { get; }

    /// <summary>A report whose report data is the SHA-256 of <paramref name="chachaBox"/>.</summary>
    internal byte[] Report(byte[] chachaBox)
    {
        // Fields not written here stay zero, among them the guest policy and the chip id; a report
        // from an AMD processor fills in both, the chip id unless the policy masks it.
        var report = new byte[ReportLength];
        BinaryPrimitives.WriteUInt32LittleEndian(report.AsSpan(0), 5);   // version
        report[52] = 1;                                                   // ECDSA P-384 with SHA-384
        report[64] = 1 << 5;                                              // alias check complete
        report[72] = 0;                                                   // signed by the VCEK
        SHA256.HashData(chachaBox).CopyTo(report, 80);                    // report data
        _launchMeasurement.CopyTo(report, 144);                           // measurement
        WriteTcb(report.AsSpan(384));                                     // reported TCB
        report[392] = 0x19;                                               // family, model, stepping of a Milan CPU
        report[393] = 0x01;
        report[394] = 1;
        WriteTcb(report.AsSpan(480));                                     // committed TCB
        report[492] = 0x23;                                               // committed firmware 1.55.35
        report[493] = 0x37;
        report[494] = 0x01;
        BinaryPrimitives.WriteUInt64LittleEndian(report.AsSpan(504), 1 << 1);   // mitigation vectors
        BinaryPrimitives.WriteUInt64LittleEndian(report.AsSpan(512), 1 << 1);

        var digest = new Sha384Digest();
        digest.BlockUpdate(report, 0, SignedLength);
        var hash = new byte[digest.GetDigestSize()];
        digest.DoFinal(hash, 0);
        var signer = new ECDsaSigner();
        signer.Init(true, new ParametersWithRandom(_vcekKeys.Private, Box.Random));
        var signature = signer.GenerateSignature(hash);
        WriteLittleEndian(signature[0], report.AsSpan(672, 48));
        WriteLittleEndian(signature[1], report.AsSpan(744, 48));
        return report;
    }

    private static void WriteTcb(Span<byte> tcb)
    {
        tcb[0] = Bootloader;
        tcb[1] = Tee;
        tcb[6] = Snp;
        tcb[7] = Microcode;
    }

    private static void WriteLittleEndian(BigInteger value, Span<byte> target)
    {
        var bigEndian = value.ToByteArrayUnsigned();
        for (var i = 0; i < bigEndian.Length; i++)
            target[i] = bigEndian[bigEndian.Length - 1 - i];
    }

    private static string MakeVcekPem(AsymmetricCipherKeyPair keys)
    {
        var generator = new X509V3CertificateGenerator();
        generator.SetSerialNumber(BigInteger.One);
        generator.SetIssuerDN(new X509Name("CN=SEV-Milan"));
        generator.SetSubjectDN(new X509Name("CN=SEV-VCEK"));
        generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
        generator.SetPublicKey(keys.Public);
        // This VCEK lacks the hwID extension (1.3.6.1.4.1.3704.1.4) that the VCEKs AMD issues
        // carry.
        generator.AddExtension(new DerObjectIdentifier("1.3.6.1.4.1.3704.1.2"), false, new DerIA5String("Milan-B0"));
        generator.AddExtension(new DerObjectIdentifier("1.3.6.1.4.1.3704.1.3.1"), false, DerInteger.ValueOf(Bootloader));
        generator.AddExtension(new DerObjectIdentifier("1.3.6.1.4.1.3704.1.3.2"), false, DerInteger.ValueOf(Tee));
        generator.AddExtension(new DerObjectIdentifier("1.3.6.1.4.1.3704.1.3.3"), false, DerInteger.ValueOf(Snp));
        generator.AddExtension(new DerObjectIdentifier("1.3.6.1.4.1.3704.1.3.8"), false, DerInteger.ValueOf(Microcode));
        // AMD's ASK signs a VCEK with RSASSA-PSS; the stand-in's VCEK is signed so by a key of its own.
        var askKeys = new RsaKeyPairGenerator();
        askKeys.Init(new KeyGenerationParameters(Box.Random, 2048));
        var certificate = generator.Generate(
            new Asn1SignatureFactory("SHA384WITHRSAANDMGF1", askKeys.GenerateKeyPair().Private, Box.Random));

        var base64 = Convert.ToBase64String(certificate.GetEncoded());
        var pem = new StringBuilder("-----BEGIN CERTIFICATE-----\n");
        for (var i = 0; i < base64.Length; i += 64)
            pem.Append(base64, i, Math.Min(64, base64.Length - i)).Append('\n');
        return pem.Append("-----END CERTIFICATE-----\n").ToString();
    }

    private static JsonObject MakeSystemVersion(byte[] launchMeasurement)
    {
        const string kind = "stand-in", reference = "routex-stand-in";
        const int generation = 1;
        var createdAt = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        var releaseKey = new Ed25519PrivateKeyParameters(Box.Random);
        var input = Encoding.UTF8.GetBytes(kind + generation.ToString(CultureInfo.InvariantCulture)
                + createdAt.Replace("Z", "+00:00", StringComparison.Ordinal) + reference)
            .Concat(launchMeasurement).ToArray();
        var signer = new Ed25519Signer();
        signer.Init(true, releaseKey);
        signer.BlockUpdate(input, 0, input.Length);

        return new JsonObject
        {
            ["kind"] = kind,
            ["generation"] = generation,
            ["createdAt"] = createdAt,
            ["ref"] = reference,
            ["launchMeasurement"] = Convert.ToBase64String(launchMeasurement),
            ["signature"] = new JsonObject
            {
                ["keyId"] = Convert.ToBase64String(SHA256.HashData(releaseKey.GeneratePublicKey().GetEncoded())),
                ["value"] = Convert.ToBase64String(signer.GenerateSignature()),
            },
        };
    }
}
