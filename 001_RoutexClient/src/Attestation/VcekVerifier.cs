/*
 * Verifies a PEM-encoded VCEK certificate against the ARK and ASK root pair for its CPU
 * generation. It then returns that generation, the ECDSA public key and the TCB version read from
 * the certificate's extensions. VerifyChain parses the leaf and reads the product-name extension
 * to choose a generation. It fetches that generation's ARK and ASK PEMs from RootCertificates,
 * then checks signatures, validity periods and CA constraints before extracting anything. Every
 * failure surfaces as AttestationException, with parser and BouncyCastle exceptions wrapped.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.X509;
using System.IO;
using System.Text;

namespace Alnerel.Routex.Client.Attestation;

/// <summary>
/// The product-specific VCEK verification logic.
/// </summary>
internal static class VcekVerifier
{
    /// <summary>
    /// The product-name OID must hold an IA5String, and the five SPL OIDs must hold DER INTEGERs;
    /// only OidFmcSpl may be absent without an error.
    /// </summary>
    private const string OidProductName = "1.3.6.1.4.1.3704.1.2";
    private const string OidBlSpl = "1.3.6.1.4.1.3704.1.3.1";
    private const string OidTeeSpl = "1.3.6.1.4.1.3704.1.3.2";
    private const string OidSnpSpl = "1.3.6.1.4.1.3704.1.3.3";
    private const string OidUcodeSpl = "1.3.6.1.4.1.3704.1.3.8";
    private const string OidFmcSpl = "1.3.6.1.4.1.3704.1.3.9";

    // KeyCertSign is bit 5 of the X.509 KeyUsage bit string (RFC 5280 section 4.2.1.3).
    private const int KeyCertSignBit = 5;

    /// <summary>
    /// Matched in array order by ordinal prefix, and the first match wins. Siena maps to Genoa and
    /// so shares Genoa's root chain. For example, "Genoa-X" becomes Genoa.
    /// </summary>
    private static readonly (string Prefix, CpuGeneration Generation)[] s_productNameMappings =
    {
        ("Milan", CpuGeneration.Milan),
        ("Genoa", CpuGeneration.Genoa),
        ("Siena", CpuGeneration.Genoa),
        ("Turin", CpuGeneration.Turin),
    };

    /// <summary>
    /// The generation must be known before the root chain can be chosen. The chain is verified
    /// before the key and TCB values are read, so a certificate that fails any check throws before
    /// a result is built.
    /// </summary>
    internal static VcekResult VerifyChain(string vcekPem)
    {
        var vcek = CertFromPem(vcekPem);
        var generation = GetGeneration(GetExtensionString(vcek, OidProductName));
        var (arkPem, askPem) = RootCertificates.GetChain(generation);
        var ark = CertFromPem(arkPem);
        var ask = CertFromPem(askPem);

        VerifyCertificateChain(vcek, ask, ark);

        return new VcekResult
        {
            Generation = generation,
            PublicKey = ExtractPublicKey(vcek),
            TcbVersion = ExtractTcbVersion(vcek, generation),
        };
    }

    private static X509Certificate CertFromPem(string pem)
    {
        try
        {
            // ReadCertificate yields null when the bytes hold no certificate, and that null
            // becomes an AttestationException here. The filter below wraps parser exceptions but
            // lets this exception pass through unwrapped.
            return new X509CertificateParser().ReadCertificate(Encoding.ASCII.GetBytes(pem))
                ?? throw new AttestationException("No PEM certificate found in VCEK input");
        }
        catch (Exception ex) when (ex is not AttestationException)
        {
            throw new AttestationException("No valid PEM certificate found in VCEK input", ex);
        }
    }

    /// <summary>
    /// Maps the product name to a CPU generation by prefix, so that product names
    /// followed by a suffix are accepted as well.
    /// </summary>
    private static CpuGeneration GetGeneration(string productName)
    {
        foreach (var (prefix, generation) in s_productNameMappings)
        {
            if (productName.StartsWith(prefix, StringComparison.Ordinal))
            {
                return generation;
            }
        }

        // Reached for any name that matches no prefix, including an empty string.
        throw new AttestationException(
            $"Unknown VCEK product name '{productName}', expected one of: Milan, Genoa, Siena, Turin");
    }

    private static void VerifyCertificateChain(
        X509Certificate vcek,
        X509Certificate ask,
        X509Certificate ark)
    {
        // Each link is verified with its issuer's public key, and the ARK must verify with its own
        // key. Trust rests on the ARK and ASK coming from RootCertificates rather than from the
        // input.
        VerifySignature(vcek, ask, "SEV-VCEK", "ASK");
        VerifySignature(ask, ark, "ASK", "ARK");
        VerifySignature(ark, ark, "ARK", "itself");

        foreach (var (certificate, role) in new[]
        {
            (vcek, "SEV-VCEK"),
            (ask, "ASK"),
            (ark, "ARK"),
        })
        {
            try
            {
                // Validity is checked after the signatures, so a correctly signed but expired
                // certificate fails here, and its role is named in the message.
                certificate.CheckValidity(DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                throw new AttestationException($"{role} certificate is not currently valid: {ex.Message}", ex);
            }
        }

        var leafCommonName = GetCommonName(vcek);
        if (leafCommonName != "SEV-VCEK")
        {
            throw new AttestationException($"Expected VCEK common name 'SEV-VCEK', got '{leafCommonName}'");
        }

        // GetBasicConstraints returns -1 for a non-CA certificate and otherwise its path-length
        // limit. The leaf must therefore be exactly -1, while each CA must be at least 0.
        if (vcek.GetBasicConstraints() != -1)
        {
            throw new AttestationException("SEV-VCEK certificate should not be a CA");
        }

        if (ask.GetBasicConstraints() < 0)
        {
            throw new AttestationException("ASK certificate is not a CA");
        }

        // A missing KeyUsage extension comes back as null and is accepted; only a KeyUsage present
        // without keyCertSign is rejected.
        var askKeyUsage = ask.GetKeyUsage();
        if (askKeyUsage != null && !askKeyUsage[KeyCertSignBit])
        {
            throw new AttestationException("ASK certificate may not sign certificates");
        }

        if (ark.GetBasicConstraints() < 0)
        {
            throw new AttestationException("ARK certificate is not a CA");
        }

        // The ARK signs the ASK, which is itself a CA, so the ARK's path length must allow at
        // least one intermediate; a path length of 0 fails here.
        if (ark.GetBasicConstraints() < 1)
        {
            throw new AttestationException("ARK certificate does not permit an intermediate CA");
        }
    }

    private static void VerifySignature(
        X509Certificate certificate, X509Certificate issuer, string role, string issuerRole)
    {
        try
        {
            // Verify throws on a bad signature instead of returning false, so any exception here
            // is reported as a broken link.
            certificate.Verify(issuer.GetPublicKey());
        }
        catch (Exception ex)
        {
            throw new AttestationException(
                $"VCEK certificate chain verification failed: {role} is not signed by {issuerRole}: {ex.Message}", ex);
        }
    }

    private static string? GetCommonName(X509Certificate certificate)
    {
        // Takes the subject's first CN, or null if there is none; null then fails the "SEV-VCEK"
        // comparison.
        var values = certificate.SubjectDN.GetValueList(X509Name.CN);
        return values.Count > 0 ? (string)values[0] : null;
    }

    /// <summary>
    /// Extracts the ECDSA public key from the certificate.
    /// </summary>
    private static ECPublicKeyParameters ExtractPublicKey(X509Certificate certificate)
    {
        AsymmetricKeyParameter key;
        try
        {
            key = certificate.GetPublicKey();
        }
        catch (Exception ex)
        {
            throw new AttestationException("VCEK certificate does not contain a readable public key", ex);
        }

        // A key that is not EC, such as RSA, turns into null through the cast and is rejected.
        return key as ECPublicKeyParameters
            ?? throw new AttestationException("VCEK certificate does not contain an ECDSA public key");
    }

    private static TcbVersion ExtractTcbVersion(X509Certificate cert, CpuGeneration generation)
    {
        var bootloader = GetExtensionInt(cert, OidBlSpl);
        var tee = GetExtensionInt(cert, OidTeeSpl);
        var snp = GetExtensionInt(cert, OidSnpSpl);
        var microcode = GetExtensionInt(cert, OidUcodeSpl);
        // FMC is read optionally, while the four values above throw when their extension is
        // absent.
        int? fmc = TryGetExtensionInt(cert, OidFmcSpl);

        // On Turin processors a missing FMC value defaults to zero.
        if (generation == CpuGeneration.Turin && fmc == null)
        {
            fmc = 0;
        }

        // Outside Turin, Fmc stays null when the extension is absent.
        return new TcbVersion
        {
            Fmc = fmc,
            Bootloader = bootloader,
            Tee = tee,
            Snp = snp,
            Microcode = microcode,
        };
    }

    private static string GetExtensionString(X509Certificate cert, string oid)
    {
        var extension = GetExtension(cert, oid)
            ?? throw new AttestationException($"VCEK certificate missing required extension {oid}");
        // Only IA5String is accepted; other ASN.1 string types are rejected even when readable.
        return extension is DerIA5String ia5 ? ia5.GetString()
            : throw new AttestationException($"VCEK certificate extension {oid} is not an IA5String");
    }

    private static int GetExtensionInt(X509Certificate cert, string oid)
    {
        return TryGetExtensionInt(cert, oid)
            ?? throw new AttestationException($"VCEK certificate missing required extension {oid}");
    }

    private static int? TryGetExtensionInt(X509Certificate cert, string oid)
    {
        var extension = GetExtension(cert, oid);
        if (extension is null)
        {
            return null;
        }

        // BigInteger.IntValue keeps the low 32 bits of the decoded integer.
        return extension is DerInteger integer ? integer.Value.IntValue
            : throw new AttestationException($"VCEK certificate extension {oid} is not an integer");
    }

    private static Asn1Object? GetExtension(X509Certificate cert, string oid)
    {
        // GetExtensionValue returns the extension's OCTET STRING wrapper; its octets hold the
        // DER-encoded inner value that FromByteArray parses.
        var value = cert.GetExtensionValue(new DerObjectIdentifier(oid));
        if (value is null)
        {
            return null;
        }

        try
        {
            return Asn1Object.FromByteArray(value.GetOctets());
        }
        catch (IOException ex)
        {
            throw new AttestationException($"VCEK certificate extension {oid} is malformed", ex);
        }
    }
}
