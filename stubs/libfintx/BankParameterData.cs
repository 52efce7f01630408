// Stands in for libfintx's bank parameter data (BPD): the segments the client reads and the store that keeps them.
using libfintx.FinTS.Data.Segment;
using Microsoft.Extensions.Logging;

namespace libfintx.FinTS.Data.Segment
{
    /// <summary>Parameters of the MT940 statement transaction (HKKAZ).</summary>
    public class HIKAZS
    {
        public int Version { get; set; }

        /// <summary>How many days back the bank keeps the statement.</summary>
        public int Zeitraum { get; set; }
    }

    /// <summary>Parameters of the camt statement transaction (HKCAZ).</summary>
    public class HICAZS
    {
        public int Version { get; set; }
        public int Zeitraum { get; set; }
    }

    /// <summary>Parameters of the TAN procedures (HKTAN), one segment per version.</summary>
    public class HITANS
    {
        public int Version { get; set; }

        /// <summary>The segment as the bank sent it, after its header.</summary>
        public string Payload { get; set; } = string.Empty;

        public List<HITANS_TanProcess> TanProcesses { get; } = new List<HITANS_TanProcess>();
    }

    public class HITANS_TanProcess
    {
        public int TanCode { get; set; }
    }
}

namespace libfintx.FinTS.BankParameterData
{
    public class BPD
    {
        public List<HIKAZS> HIKAZS { get; } = new List<HIKAZS>();
        public List<HICAZS> HICAZS { get; } = new List<HICAZS>();
        public List<HITANS> HITANS { get; } = new List<HITANS>();
    }

    /// <summary>Keeps the BPD a bank sent, per bank country and bank code.</summary>
    public interface IBpdStore
    {
        Task<int?> GetBPDVersion(int bankCountry, int bankCode);
        Task<string?> GetBPD(int bankCountry, int bankCode);
        Task SaveBPD(int bankCountry, int bankCode, string bpd);
        Task DeleteBPD(int bankCountry, int bankCode);
    }

    /// <summary>Keeps each bank's BPD in a file of its own in one folder.</summary>
    public class BpdFileStore : IBpdStore
    {
        public BpdFileStore(string folder, ILogger? logger)
        {
            _folder = folder;
            _logger = logger;
        }

        /// <summary>The BPD version from the HIBPA segment, its first data element.</summary>
        public async Task<int?> GetBPDVersion(int bankCountry, int bankCode)
        {
            var bpd = await GetBPD(bankCountry, bankCode);
            var at = bpd?.IndexOf("HIBPA:", StringComparison.Ordinal) ?? -1;
            if (at < 0)
                return null;

            var elements = bpd!.Substring(at).Split('+');
            return elements.Length > 1 && int.TryParse(elements[1], out var version) ? version : null;
        }

        public async Task<string?> GetBPD(int bankCountry, int bankCode)
        {
            var file = FileOf(bankCountry, bankCode);
            return File.Exists(file) ? await File.ReadAllTextAsync(file) : null;
        }

        public async Task SaveBPD(int bankCountry, int bankCode, string bpd)
        {
            Directory.CreateDirectory(_folder);
            await File.WriteAllTextAsync(FileOf(bankCountry, bankCode), bpd);
            _logger?.LogInformation("BPD der Bank {BankCode} gespeichert.", bankCode);
        }

        public Task DeleteBPD(int bankCountry, int bankCode)
        {
            File.Delete(FileOf(bankCountry, bankCode));
            _logger?.LogInformation("BPD der Bank {BankCode} gelöscht.", bankCode);
            return Task.CompletedTask;
        }

        private string FileOf(int bankCountry, int bankCode) => Path.Combine(_folder, $"{bankCountry}_{bankCode}.bpd");

        private readonly string _folder;
        private readonly ILogger? _logger;
    }
}
