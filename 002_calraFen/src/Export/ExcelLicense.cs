using OfficeOpenXml;

namespace calraFen.Export;

/// <summary>
/// Setzt die EPPlus-Lizenz einmalig, idempotent.
/// </summary>
public static class ExcelLicense
{
    private static bool applied;

    public static void Apply()
    {
        // Later calls return here, so the body runs at most once per process.
        if (applied) return;
        // EPPlus 4.5.3.3 (LGPL) takes no licence setting.
        applied = true;
    }
}
