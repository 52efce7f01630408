namespace Alnerel.Routex.Client.Attestation;

/// <summary>
/// The trusted computing base version that a VCEK certificate was issued for.
/// </summary>
internal sealed class TcbVersion
{
    /// <summary>
    /// Null when the VCEK carries no FMC value. The verifier compares it as 0.
    /// </summary>
    internal int? Fmc { get; init; }
    internal int Bootloader { get; init; }
    internal int Tee { get; init; }
    internal int Snp { get; init; }
    internal int Microcode { get; init; }
}
