/*
 * Holds what VCEK chain verification returns: a result that bundles the CPU generation, the ECDSA
 * public key and the TCB version, plus enums for generation, signature algorithm and signing key.
 */
using Org.BouncyCastle.Crypto.Parameters;

namespace Alnerel.Routex.Client.Attestation;

internal sealed class VcekResult
{
    internal required CpuGeneration Generation { get; init; }

    internal required ECPublicKeyParameters PublicKey { get; init; }

    internal required TcbVersion TcbVersion { get; init; }
}

/// <summary>
/// CPU generation.
/// </summary>
internal enum CpuGeneration
{
    Milan = 0,
    Genoa = 1,
    Turin = 2,
}

/// <summary>
/// Signature algorithm.
/// </summary>
internal enum SignatureAlgorithm
{
    EcdsaP384WithSha384 = 1,
}

/// <summary>
/// Signing key.
/// </summary>
internal enum SigningKey
{
    Vcek = 0,
    Vlek = 1,
    None = 7,
}
