using LiveChartsCore;
using LiveChartsCore.Defaults;

namespace valbeZa.ViewModels;

/// <summary>
/// A <see cref="FinancialPointI"/> that also carries a plain numeric <see cref="Value"/>.
/// </summary>
public class korFinancialPointI : FinancialPointI
{
    public double Value { get; set; }

    /// <summary>
    /// Only high, open, close and low go to the base; value is kept separately.
    /// </summary>
    public korFinancialPointI(double value, double high, double open, double close, double low)
        : base(high, open, close, low)
    {
        Value = value;
    }
}
