/*
 * Checks a fixed-length SEV-SNP attestation report and throws AttestationException at the first
 * failed check, so a normal return means the report passed. The VCEK chain is verified first,
 * because it supplies both the public key for the report signature and the CPU generation. That
 * generation selects the minimum firmware, SNP patch level, mitigation bits and microcode, and
 * also how TCB bytes are laid out. The last check requires the report's reported TCB to equal the
 * TCB the VCEK was issued for.
 */
using System.Buffers.Binary;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;

namespace Alnerel.Routex.Client.Attestation;

/// <summary>
/// Verifies an AMD SEV-SNP attestation report against its VCEK and the minimum platform versions.
/// </summary>
internal static class ReportVerifier
{
    /// <summary>
    /// Byte offsets into the report; the public report-data and measurement offsets are also read
    /// by KeySettlement.
    /// </summary>
    internal const int ReportLength = 1184;
    internal const int ReportDataOffset = 80;
    internal const int MeasurementOffset = 144;
    internal const int MeasurementLength = 48;

    private const int VersionOffset = 0;
    private const int PolicyOffset = 8;
    private const int VmplOffset = 48;
    private const int SignatureAlgorithmOffset = 52;
    private const int PlatformInfoOffset = 64;
    private const int KeyInfoOffset = 72;
    private const int ReportedTcbOffset = 384;
    private const int CpuIdModelOffset = 393;
    private const int CpuIdStepOffset = 394;
    private const int CommittedTcbOffset = 480;
    private const int CommittedBuildOffset = 492;
    private const int CommittedMinorOffset = 493;
    private const int CommittedMajorOffset = 494;
    private const int LaunchMitVectorOffset = 504;
    private const int CurrentMitVectorOffset = 512;
    /// <summary>
    /// The signature covers exactly the bytes before it, so the signed length equals the offset of
    /// R.
    /// </summary>
    private const int SignedLength = 672;
    private const int SignatureROffset = 672;
    private const int SignatureSOffset = 744;
    private const int SignatureComponentLength = 72;
    private const int P384Length = 48;

    private const int AliasCheckCompleteBit = 5;
    private const int DebugAllowedBit = 19;
    private const int SigningKeyShift = 2;

    /// <summary>
    /// Per generation: minimum committed firmware version packed as major&lt;&lt;16 |
    /// minor&lt;&lt;8 | build, minimum SNP TCB component, and the mitigation-vector bits that must
    /// be set.
    /// </summary>
    private static readonly Dictionary<CpuGeneration, (int MinCommittedVersion, int MinCommittedTcbSnp, ulong MinMitVector)>
        s_requirements = new()
        {
            [CpuGeneration.Milan] = (0x013723, 0x1b, 1 << 1),
            [CpuGeneration.Genoa] = (0x013731, 0x1b, (1 << 0) | (1 << 1)),
            [CpuGeneration.Turin] = (0x013741, 0x04, (1 << 0) | (1 << 1) | (1 << 2) | (1 << 4) | (1 << 5)),
        };

    internal static void Verify(byte[] report, string vcekPem)
    {
        if (report.Length != ReportLength)
        {
            throw new AttestationException($"Attestation report has unexpected length: {report.Length}");
        }

        // Must come first: the generation from the chain selects the requirements, and its key
        // checks the signature.
        var vcek = VcekVerifier.VerifyChain(vcekPem);
        var requirements = s_requirements[vcek.Generation];

        if (report[SignatureAlgorithmOffset] != (byte)SignatureAlgorithm.EcdsaP384WithSha384)
        {
            throw new AttestationException(
                $"Unsupported signature algorithm {report[SignatureAlgorithmOffset]}, only ECDSA P-384 with SHA-384 is supported");
        }
        VerifySignature(report, vcek);

        if ((report[PlatformInfoOffset] & (1 << AliasCheckCompleteBit)) == 0)
        {
            throw new AttestationException("Alias check complete is false");
        }
        // Bit 19 of the little-endian policy lies in byte 8 + 19/8 = 10, at bit 19 % 8 = 3.
        if ((report[PolicyOffset + DebugAllowedBit / 8] & (1 << (DebugAllowedBit % 8))) != 0)
        {
            throw new AttestationException("Debug mode is enabled in guest policy");
        }
        var vmpl = BinaryPrimitives.ReadUInt32LittleEndian(report.AsSpan(VmplOffset));
        if (vmpl > 3)
        {
            throw new AttestationException($"Unexpected VMPL {vmpl}");
        }
        // The signing-key field is bits 2–4 of the key-info byte; for example 0x04 gives (0x04 >>
        // 2) & 7 = 1.
        if ((SigningKey)((report[KeyInfoOffset] >> SigningKeyShift) & 0b111) != SigningKey.Vcek)
        {
            throw new AttestationException("Report is not signed by a VCEK");
        }

        // For example major 0x01, minor 0x37 and build 0x23 give 0x013723, which is exactly the
        // Milan minimum and passes.
        var committedVersion = (report[CommittedMajorOffset] << 16) | (report[CommittedMinorOffset] << 8)
            | report[CommittedBuildOffset];
        if (committedVersion < requirements.MinCommittedVersion)
        {
            throw new AttestationException("Firmware version too small");
        }
        var committedTcb = ParseTcbVersion(report.AsSpan(CommittedTcbOffset, 8), vcek.Generation);
        if (committedTcb.Snp < requirements.MinCommittedTcbSnp)
        {
            throw new AttestationException("SNP patch level too small");
        }
        var reportVersion = BinaryPrimitives.ReadUInt32LittleEndian(report.AsSpan(VersionOffset));
        // Current is checked before Launch, so a report version below 5 always fails with the
        // Current label.
        foreach (var (offset, label) in new[] { (CurrentMitVectorOffset, "Current"), (LaunchMitVectorOffset, "Launch") })
        {
            if (reportVersion < 5)
            {
                throw new AttestationException($"{label} mitigation vector not present in report");
            }
            var mitVector = BinaryPrimitives.ReadUInt64LittleEndian(report.AsSpan(offset));
            // Every required bit must be set and extra bits are allowed; with the Genoa mask 0b11,
            // a vector of 0b10 fails and 0b111 passes.
            if ((mitVector & requirements.MinMitVector) != requirements.MinMitVector)
            {
                throw new AttestationException($"{label} mitigation vector required bits not set");
            }
        }

        // An unlisted generation, model and stepping yields null, which is rejected rather than
        // skipped.
        var requiredMicrocode = RequiredMicrocode(vcek.Generation, report[CpuIdModelOffset], report[CpuIdStepOffset])
            ?? throw new AttestationException("Report doesn't match any known CPU family");
        if (committedTcb.Microcode < requiredMicrocode)
        {
            throw new AttestationException("Committed microcode version too small");
        }

        var reportedTcb = ParseTcbVersion(report.AsSpan(ReportedTcbOffset, 8), vcek.Generation);
        // A VCEK without an FMC value compares as 0, matching the 0 that ParseTcbVersion gives
        // non-Turin reports.
        if (reportedTcb.Microcode != vcek.TcbVersion.Microcode || reportedTcb.Snp != vcek.TcbVersion.Snp
            || reportedTcb.Tee != vcek.TcbVersion.Tee || reportedTcb.Bootloader != vcek.TcbVersion.Bootloader
            || reportedTcb.Fmc != (vcek.TcbVersion.Fmc ?? 0))
        {
            throw new AttestationException("REPORTED_TCB doesn't match with VCEK's TCB_VERSION");
        }
    }

    /// <summary>
    /// The signature components are little-endian and zero-padded to 72 bytes.
    /// </summary>
    private static void VerifySignature(byte[] report, VcekResult vcek)
    {
        // A P-384 value fits in 48 bytes, so the top 24 bytes of each 72-byte field must all be
        // zero.
        if (report.AsSpan(SignatureROffset + P384Length, SignatureComponentLength - P384Length).ContainsAnyExcept((byte)0)
            || report.AsSpan(SignatureSOffset + P384Length, SignatureComponentLength - P384Length).ContainsAnyExcept((byte)0))
        {
            throw new AttestationException("Unexpected signature bits");
        }
        var r = report.AsSpan(SignatureROffset, P384Length).ToArray();
        var s = report.AsSpan(SignatureSOffset, P384Length).ToArray();
        // BigInteger(1, bytes) reads unsigned big-endian, so the little-endian components are
        // reversed first.
        Array.Reverse(r);
        Array.Reverse(s);

        var digest = new Sha384Digest();
        // Only the first 672 bytes are hashed with SHA-384; the signature fields themselves are
        // excluded.
        digest.BlockUpdate(report, 0, SignedLength);
        var hash = new byte[digest.GetDigestSize()];
        digest.DoFinal(hash, 0);

        var signer = new ECDsaSigner();
        signer.Init(false, vcek.PublicKey);
        if (!signer.VerifySignature(hash, new BigInteger(1, r), new BigInteger(1, s)))
        {
            throw new AttestationException("Invalid attestation report signature");
        }
    }

    /// <summary>
    /// Turin puts FMC, bootloader, TEE and SNP in bytes 0–3. Other generations put bootloader in
    /// byte 0, TEE in byte 1 and SNP in byte 6, and have no FMC. Microcode is byte 7 in both
    /// layouts.
    /// </summary>
    private static TcbVersion ParseTcbVersion(ReadOnlySpan<byte> tcb, CpuGeneration generation) =>
        generation == CpuGeneration.Turin
            ? new TcbVersion { Fmc = tcb[0], Bootloader = tcb[1], Tee = tcb[2], Snp = tcb[3], Microcode = tcb[7] }
            : new TcbVersion { Fmc = 0, Bootloader = tcb[0], Tee = tcb[1], Snp = tcb[6], Microcode = tcb[7] };

    /// <summary>
    /// Matches the generation together with the CPUID model and stepping bytes of the report. Any
    /// other combination returns null.
    /// </summary>
    private static int? RequiredMicrocode(CpuGeneration generation, byte model, byte step) =>
        (generation, model, step) switch
        {
            (CpuGeneration.Milan, 0x01, 1) => 0xde,
            (CpuGeneration.Milan, 0x01, 2) => 0x47, // Milan-X
            (CpuGeneration.Genoa, 0x11, 1) => 0x56,
            (CpuGeneration.Genoa, 0x11, 2) => 0x51, // Genoa-X
            (CpuGeneration.Genoa, 0xa0, 2) => 0x1b, // Bergamo, Siena
            (CpuGeneration.Turin, 0x02, 1) => 0x51,
            (CpuGeneration.Turin, 0x11, 0) => 0x4e, // Turin Dense
            _ => null,
        };
}
