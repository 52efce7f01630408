// Stands in for libfintx's global settings of the program that uses the library.
namespace libfintx.Globals
{
    public static class FinTsGlobals
    {
        /// <summary>The product registration number the Deutsche Kreditwirtschaft assigned to the program.</summary>
        public static string? ProductId { get; set; }

        public static string? Version { get; set; }

        /// <summary>The folder the library keeps its files in.</summary>
        public static string? ProgramBaseDir { get; set; }
    }
}
