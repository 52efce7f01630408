using calraFen.Cloud;
using calraFen.Storage;
using CoreTexts = calraFen.Properties.Resources;

namespace valbeZa.Storage;

/// <summary>One step of opening a cloud data folder, with the text the wait window shows for it.</summary>
internal sealed record LoadStep(LoadPhase Phase, string Text)
{
    /// <summary>Signing in to the provider.</summary>
    public static LoadStep SigningIn(CloudProvider provider)
        => new(LoadPhase.SigningIn, string.Format(CoreTexts.LoadStepSigningIn, StorageBootstrap.ProviderName(provider)));

    /// <summary>Downloading the folder's files: <paramref name="done"/> of <paramref name="total"/>, where the total is known.</summary>
    public static LoadStep Downloading(CloudProvider provider, int done, int total)
        => new(LoadPhase.Downloading, total > 0
            ? string.Format(CoreTexts.LoadStepDownloadingCount, StorageBootstrap.ProviderName(provider), done, total)
            : string.Format(CoreTexts.LoadStepDownloading, StorageBootstrap.ProviderName(provider)));
}
