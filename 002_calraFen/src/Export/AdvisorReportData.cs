/*
 * Settings and result types for the advisor report. AdvisorReportOptions holds the inputs and
 * derives the period bounds and month count. AdvisorReportData carries the category groups, their
 * recipient rows and the notable transactions back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using calraFen.Categorizing;

namespace calraFen.Export
{
	public class AdvisorReportOptions
	{
		/// <summary>
		/// The first day of the previous month; with MonthFrom eleven months earlier, the default
		/// window covers twelve full months ending there.
		/// </summary>
		public static DateTime DefaultMonthTo
		{
			get
			{
				return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
			}
		}

		public HashSet<Guid> AccountIds { get; set; }

		public DateTime MonthFrom { get; set; } = DefaultMonthTo.AddMonths(-11);

		public DateTime MonthTo { get; set; } = DefaultMonthTo;

		public decimal LargeTransactionThreshold { get; set; } = 200;

		/// <summary>
		/// Used together with SonstigesMinEuro: a recipient is folded into the catch-all row only
		/// when it falls below both.
		/// </summary>
		public decimal SonstigesPercent { get; set; } = 5m;

		public bool ExcludeNonRecurring { get; set; }

		public decimal SonstigesMinEuro { get; set; } = 15;

		public DateTime PeriodStart => new DateTime(MonthFrom.Year, MonthFrom.Month, 1);

		public DateTime PeriodEndExclusive => new DateTime(MonthTo.Year, MonthTo.Month, 1).AddMonths(1);

		/// <summary>
		/// Counts both end months: March of one year to February of the next gives 12 + 2 - 3 + 1 =
		/// 12. A MonthTo before MonthFrom still yields 1.
		/// </summary>
		public int TotalMonths => Math.Max(1, (MonthTo.Year - MonthFrom.Year) * 12 + MonthTo.Month - MonthFrom.Month + 1);
	}

	public class RecipientRow
	{
		public string Recipient { get; set; } = "";
		public decimal MonthlyAvg { get; set; }
		public int TxnCount { get; set; }
		public int ActiveMonths { get; set; }
		public bool IsSonstiges { get; set; }
		/// <summary>
		/// Set only on the catch-all row, where it counts the recipients merged into it and
		/// Recipient stays empty.
		/// </summary>
		public int SonstigesCount { get; set; }
	}

	public class CategoryGroup
	{
		public string CategoryName { get; set; } = "";
		public bool IsIncome { get; set; }
		public decimal MonthlyAvg { get; set; }
		public decimal MonthlyMin { get; set; }
		public decimal MonthlyMax { get; set; }
		public int ActiveMonths { get; set; }
		public Regularity Regularity { get; set; }
		public decimal SpikeFactor { get; set; }
		public List<RecipientRow> Recipients { get; set; } = new List<RecipientRow>();

		public int TxnCount { get; set; }

		public decimal PeriodTotal { get; set; }
	}

	public class NotableTransaction
	{
		public DateTime MonthDate { get; set; }
		public decimal Amount { get; set; }
		public string CategoryName { get; set; } = "";
		public string Recipient { get; set; } = "";
	}

	public class AdvisorReportData
	{
		public List<string> AccountNames { get; set; } = new List<string>();
		public DateTime PeriodStart { get; set; }
		public DateTime PeriodEnd { get; set; }
		public int TotalMonths { get; set; }
		public List<CategoryGroup> CategoryGroups { get; set; } = new List<CategoryGroup>();
		public List<NotableTransaction> NotableTransactions { get; set; } = new List<NotableTransaction>();
	}

}
