using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using calraFen;
using calraFen.Cloud;
using calraFen.Storage;

namespace valbeZa.Storage;

/// <summary>The other way out a storage problem offers: the button's text and the warning confirmed before it.</summary>
internal sealed record StorageAlternative(string ButtonText, string Warning);

/// <summary>
/// Why the data could not be opened, as the storage dialog shows it: what happened, where, what may
/// help, and the technical details to pass on.
/// </summary>
internal sealed record StorageProblem
{
    /// <summary>The error code of a file that lies only in the cloud and whose provider is not running.</summary>
    private const int CloudFileProviderNotRunning = unchecked((int)0x8007016A);

    /// <summary>The kind of problem, for the log.</summary>
    public string Kind { get; init; } = "";
    /// <summary>
    /// Message is the exception's own text for LoadFailed and for a cloud folder that failed.
    /// Otherwise it comes from the resources.
    /// </summary>
    public string Heading { get; init; } = "";
    public string Message { get; init; } = "";
    /// <summary>
    /// Holds one path, or for unreadable files one path per line.
    /// </summary>
    public string Location { get; init; } = "";
    public string Hints { get; init; } = "";
    /// <summary>
    /// Holds the failure's description, a blank line, then the environment line. For unreadable
    /// files the descriptions are separated by blank lines, and the environment line comes once at
    /// the end.
    /// </summary>
    public string Details { get; init; } = "";

    /// <summary>The text of the retry button where it does more than retry; null keeps the dialog's own.</summary>
    public string? RetryText { get; init; }

    public StorageAlternative? Alternative { get; init; }

    /// <summary>Whether retrying signs in to the cloud afresh.</summary>
    public bool SignsIn { get; init; }

    /// <summary>
    /// For unreadable files this is the first file's error. It is null for an empty file list, for
    /// a needed sign-in and for an offline cloud.
    /// </summary>
    public Exception? Error { get; init; }

    /// <summary>The program's version and the system it runs on, for the details.</summary>
    public static string EnvironmentLine()
        => "calraFen " + Assembly.GetEntryAssembly()?.GetName().Version + ", "
           + RuntimeInformation.OSDescription + ", .NET " + Environment.Version;

    /// <summary>The data folder cannot be reached or written to.</summary>
    public static StorageProblem FolderUnreachable(string path, Exception error)
    {
        // Only a missing directory counts as unreachable. Any other error, access denied included,
        // is shown as not writable.
        var missing = error is DirectoryNotFoundException;
        return new StorageProblem
        {
            Kind = missing ? "FolderUnreachable" : "FolderNotWritable",
            Heading = missing ? Properties.Resources.StorageFolderUnreachableHeading : Properties.Resources.StorageFolderNotWritableHeading,
            Message = missing ? Properties.Resources.StorageFolderUnreachableMessage : Properties.Resources.StorageFolderNotWritableMessage,
            Location = path,
            Hints = HintFor(error),
            Details = DetailsOf(error),
            Error = error,
        };
    }

    /// <summary>Files of the data folder that exist but cannot be read.</summary>
    public static StorageProblem FilesUnreadable(IReadOnlyList<UnreadableFile> files) => new()
    {
        Kind = "FilesUnreadable",
        Heading = Properties.Resources.StorageFilesUnreadableHeading,
        Message = Properties.Resources.StorageFilesUnreadableMessage,
        Location = string.Join(Environment.NewLine, files.Select(f => f.Path)),
        Hints = string.Join(Environment.NewLine, files.Select(f => HintFor(f.Error)).Distinct()),
        Details = string.Join(Environment.NewLine + Environment.NewLine, files.Select(f => StorageFailure.Describe(f.Error)))
                  + Environment.NewLine + Environment.NewLine + EnvironmentLine(),
        Error = files.Count > 0 ? files[0].Error : null,
    };

    /// <summary>The data was reached, but loading it failed.</summary>
    public static StorageProblem LoadFailed(Exception error) => new()
    {
        Kind = "LoadFailed",
        Heading = Properties.Resources.StorageFilesUnreadableHeading,
        Message = error.Message,
        Location = StorageFailure.PathOf(error) ?? Global.ProjectFolderPath,
        Hints = HintFor(error),
        Details = DetailsOf(error),
        Error = error,
    };

    /// <summary>The file that keeps this computer's settings cannot be written.</summary>
    public static StorageProblem DeviceSettingsNotWritable(string path, Exception error) => new()
    {
        Kind = "DeviceSettingsNotWritable",
        Heading = Properties.Resources.StorageDeviceSettingsNotWritableHeading,
        Message = Properties.Resources.StorageDeviceSettingsNotWritableMessage,
        Location = path,
        Hints = HintFor(error),
        Details = DetailsOf(error),
        Error = error,
    };

    /// <summary>The cloud folder needs a sign-in first; retrying signs in.</summary>
    public static StorageProblem CloudSignInNeeded(CloudProvider provider) => new()
    {
        Kind = "CloudSignIn",
        Heading = string.Format(Properties.Resources.StorageCloudSignInHeading, StorageBootstrap.ProviderName(provider)),
        Message = string.Format(Properties.Resources.StorageCloudSignInMessage, StorageBootstrap.ProviderName(provider)),
        Location = StorageBootstrap.CloudFolderDescription(provider),
        Hints = Properties.Resources.StorageHintCloudSignIn,
        Details = EnvironmentLine(),
        RetryText = Properties.Resources.StorageLocationSignIn,
        SignsIn = true,
    };

    /// <summary>The cloud folder could not be opened; a refused sign-in asks for a new one.</summary>
    public static StorageProblem CloudUnreachable(CloudProvider provider, Exception? error)
    {
        // A refused sign-in is shown as the sign-in problem, so retrying signs in. Its details are
        // this error's rather than the bare environment line.
        if (error is CloudSignInRequiredException)
            return CloudSignInNeeded(provider) with { Error = error, Details = DetailsOf(error) };

        // A null error means the cloud is offline. The message then names the provider, and the
        // details hold only the environment line.
        return new StorageProblem
        {
            Kind = "CloudUnreachable",
            Heading = string.Format(Properties.Resources.StorageCloudUnreachableHeading, StorageBootstrap.ProviderName(provider)),
            Message = error?.Message ?? string.Format(Properties.Resources.CloudOffline, StorageBootstrap.ProviderName(provider)),
            Location = StorageBootstrap.CloudFolderDescription(provider),
            Hints = Properties.Resources.StorageHintCloudConnection,
            Details = error is null ? EnvironmentLine() : DetailsOf(error),
            Error = error,
        };
    }

    /// <summary>What the user can do about the error, as far as its kind tells.</summary>
    private static string HintFor(Exception error) => error switch
    {
        _ when SharingRetry.IsSharingViolation(error) => Properties.Resources.StorageHintLocked,
        _ when error.HResult == CloudFileProviderNotRunning => Properties.Resources.StorageHintCloudFile,
        UnauthorizedAccessException => Properties.Resources.StorageHintAccessDenied,
        DirectoryNotFoundException => Properties.Resources.StorageHintFolderMissing,
        XmlException => Properties.Resources.StorageHintDamaged,
        _ => Properties.Resources.StorageHintGeneric,
    };

    /// <summary>
    /// Uses the same layout as the details of unreadable files: the description, a blank line, then
    /// the environment line.
    /// </summary>
    private static string DetailsOf(Exception error)
        => StorageFailure.Describe(error) + Environment.NewLine + Environment.NewLine + EnvironmentLine();
}
