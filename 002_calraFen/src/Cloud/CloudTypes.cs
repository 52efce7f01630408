/*
 * Cloud access states and providers, plus a storage contract that reports dirty and pending files
 * and writes them out in FlushAsync.
 */
namespace calraFen.Cloud;

public enum CloudAccess
{
    Ready = 0,
    SignInNeeded = 1,
    Unreachable = 2,
}

public enum CloudProvider
{
    OneDrive = 0,
    Google = 1,
}

public interface IFlushableStorage
{
    bool HasDirtyFiles { get; }

    Task FlushAsync();

    bool IsPending(string path);

    event Action PendingChanged;

    void OverwriteOnNextFlush();
}
