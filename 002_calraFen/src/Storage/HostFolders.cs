using System;
using System.IO;

namespace calraFen.Storage
{
    /// <summary>
    /// The folders of the computer the program runs on that it keeps its files in, or looks for
    /// earlier data in.
    /// </summary>
    public sealed record HostFolders
    {
        /// <summary>
        /// The same subfolder name under every special folder. For example, Inside(root) gives
        /// root\AppData\calraFen, while Program takes no such subfolder. Only Inside sets StoreCopy
        /// and IsSandbox; for the current user they stay null and false.
        /// </summary>
        private const string FolderName = "calraFen";

        /// <summary>The program's folder in the roaming application data - a data folder of version 6.</summary>
        public string AppData { get; init; } = "";

        /// <summary>The program's folder in the documents - a data folder of version 6.</summary>
        public string Documents { get; init; } = "";

        /// <summary>The program's folder in the local application data: this computer's own files.</summary>
        public string Local { get; init; } = "";

        /// <summary>The program's folder in the user's profile: the data folder unless another is configured.</summary>
        public string Profile { get; init; } = "";

        /// <summary>The folder the program is started from; the base settings lie beside it.</summary>
        public string Program { get; init; } = "";

        /// <summary>Where the Windows Store version keeps its copy of the data, when that is known here; null otherwise.</summary>
        public string? StoreCopy { get; init; }

        /// <summary>Whether every folder lies inside a throwaway folder.</summary>
        public bool IsSandbox { get; init; }

        /// <summary>The folders of the user the program runs for.</summary>
        public static HostFolders OfCurrentUser() => new()
        {
            AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FolderName),
            Documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), FolderName),
            Local = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FolderName),
            Profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), FolderName),
            Program = AppContext.BaseDirectory,
        };

        /// <summary>
        /// Every folder inside <paramref name="root"/>, one subfolder each - so a run touches nothing
        /// of the user's own data.
        /// </summary>
        public static HostFolders Inside(string root) => new()
        {
            AppData = Path.Combine(root, "AppData", FolderName),
            Documents = Path.Combine(root, "Documents", FolderName),
            Local = Path.Combine(root, "Local", FolderName),
            Profile = Path.Combine(root, "Profile", FolderName),
            Program = Path.Combine(root, "Program"),
            StoreCopy = Path.Combine(root, "StoreCopy", FolderName),
            IsSandbox = true,
        };
    }
}
