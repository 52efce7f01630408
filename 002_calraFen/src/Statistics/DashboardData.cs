/*
 * Plain data holders for a dashboard, with no logic of their own. DashboardData carries the
 * period, totals, account balances, per-category breakdown, four stat cards, heatmap cells and
 * monthly series. The other classes each describe a single category, stat card, heatmap cell or
 * listed entry.
 */
using System;
using System.Collections.Generic;
using LiveChartsCore.Drawing;

namespace calraFen.Statistics
{
    public class DashboardData
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public Intervall Interval { get; set; }

        public decimal TotalExpenses { get; set; }
        public decimal TotalIncome { get; set; }
        public decimal SavingsRate { get; set; }

        // Balances of the chosen accounts: at the end of the period, its negative ones as the amount owed, and today.
        public decimal NetWorth { get; set; }
        public decimal Obligations { get; set; }
        public decimal NetWorthToday { get; set; }

        public decimal SavingsTarget { get; set; }
        public decimal AverageDailyExpenses { get; set; }
        public decimal PotentialSavings { get; set; }

        /// <summary>
        /// Lists start empty rather than null, so a freshly created instance can be iterated
        /// straight away.
        /// </summary>
        public List<DashboardCategory> Categories { get; set; } = new();

        /// <summary>
        /// CategoryName is required, so every initializer must set it. Each card therefore starts
        /// with a dash as its name until real values are filled in.
        /// </summary>
        public DashboardStatCard Largest { get; set; } = new() { CategoryName = "–" };
        public DashboardStatCard Smallest { get; set; } = new() { CategoryName = "–" };
        public DashboardStatCard MostVolatile { get; set; } = new() { CategoryName = "–" };
        public DashboardStatCard MostStable { get; set; } = new() { CategoryName = "–" };

        public List<DashboardDayCell> HeatmapCells { get; set; } = new();
        public string InsightText { get; set; } = "";

        public List<decimal> MonthlyExpenses { get; set; } = new();
        public List<decimal> MonthlyIncome { get; set; } = new();
        public List<string> MonthLabels { get; set; } = new();

        public string CurrencySymbol { get; set; } = "";
    }

    public class DashboardCategory
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Every object initializer must set Name. Id, Amount and Share default to an empty Guid
        /// and zero.
        /// </summary>
        public required string Name { get; set; }
        public decimal Amount { get; set; }
        public decimal Share { get; set; }
        public LvcColor Color { get; set; }
        public List<decimal> SparklineValues { get; set; } = new();
    }

    public class DashboardStatCard
    {
        public decimal Amount { get; set; }
        public required string CategoryName { get; set; }
        /// <summary>
        /// SubText may stay null, unlike the required CategoryName.
        /// </summary>
        public string? SubText { get; set; }
        public LvcColor AmountColor { get; set; }
    }

    public class DashboardDayCell
    {
        public DateTime Date { get; set; }
        public DateTime DateEnd { get; set; }
        public decimal Amount { get; set; }
        public int WeekRow { get; set; }
        /// <summary>
        /// WeekRow and DayColumn give the cell's position in the heatmap grid.
        /// </summary>
        public int DayColumn { get; set; }
    }

    public class DashboardEntryItem
    {
        public required string DateLabel { get; set; }
        public required string Description { get; set; }
        public decimal Amount { get; set; }
    }
}
