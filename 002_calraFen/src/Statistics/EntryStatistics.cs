using System.Data;
using static calraFen.Data;

namespace calraFen.Statistics;

/// <summary>
/// One entry together with the amount the statistics attribute to it. Because a split
/// entry may belong to several categories at once, its value is carried per attribution
/// rather than by the entry itself — that is what <see cref="Amount"/> holds.
/// </summary>
/// <param name="Entry">The entry that matched the selection.</param>
/// <param name="Amount">The part of its value that belongs to the selected attribute.</param>
/// <param name="CategoryName">The category that attribute refers to, if it is one.</param>
public sealed record SelectedEntry(EntriesRow Entry, decimal Amount, string CategoryName);

/// <summary>
/// What the entry list has to match: a period, the accounts, and a condition depending on
/// <see cref="Kind"/> — a category (with its children), an entered text, or a recipient.
/// </summary>
public sealed record EntrySelection
{
	public DateTime From { get; init; }
	public DateTime To { get; init; }
	/// <summary>The accounts to consider — null for all of them.</summary>
	public IReadOnlyCollection<Guid>? Accounts { get; init; }
	public IReadOnlyList<string> IgnoredTags { get; init; } = Array.Empty<string>();
	/// <summary>Whether transfers count as entries.</summary>
	public bool IncludeTransfers { get; init; }
	public EntrySign Sign { get; init; } = EntrySign.Any;
	public EntrySelectionKind Kind { get; init; }
	/// <summary>
	/// The categories whose entries are wanted in a category selection.
	/// </summary>
	public IReadOnlyCollection<Guid> CategoryIds { get; init; } = Array.Empty<Guid>();
	/// <summary>
	/// The entered text — compared with the category name, purpose, recipient, tag or colour,
	/// depending on <see cref="Kind"/>.
	/// </summary>
	public string Text { get; init; } = "";
	/// <summary>
	/// Whether split entries are counted through their lines in a category selection.
	/// </summary>
	public bool SplitLines { get; init; } = true;
	/// <summary>Only one or the other of recurring and unique entries when set.</summary>
	public bool? NonRecurring { get; init; }

	/// <summary>
	/// The same selection restricted to the given number of months from <paramref name="start"/>,
	/// kept within its own period. The interval ends one day before the first of the next.
	/// </summary>
	public EntrySelection ForInterval(DateTime start, int months) => this with
	{
		From = start < From ? From : start,
		To = start.AddMonths(months).AddDays(-1) is var end && end > To ? To : end
	};

	/// <summary>
	/// A category together with its direct children.
	/// </summary>
	public static IReadOnlyCollection<Guid> CategoryWithChildren(Guid id)
	{
		// The category itself is always included, even Guid.Empty, which Find uses for entries and
		// lines without a category.
		HashSet<Guid> ids = [id];

		// Guid.Empty has no children. Only direct children are added, not grandchildren.
		if (id != Guid.Empty)
		{
			// Deleted rows are skipped because reading their columns throws
			// DeletedRowInaccessibleException.
			foreach (CategoriesRow category in Global.dataStorage.Categories
				.Where(c => c.RowState != DataRowState.Deleted && !c.IsParentIDNull() && c.ParentID == id))
				ids.Add(category.ID);
		}

		return ids;
	}

	/// <summary>
	/// The categories an entry is 'gathered' by under the given category: the category itself,
	/// unless it has a parent, plus its children.
	/// </summary>
	public static IReadOnlyCollection<Guid> GatheredBy(Guid id)
	{
		HashSet<Guid> ids = new();

		// An id not present in the table is treated like a top-level category and included.
		CategoriesRow? category = id == Guid.Empty ? null : Global.dataStorage.Categories.FindByID(id);

		// A subcategory gathers only its children, not itself. Subcategory S with child X gives
		// {X}; top-level T with children A and B gives {T, A, B}.
		if (category == null || category.IsParentIDNull())
			ids.Add(id);

		foreach (Guid child in CategoryWithChildren(id))
		{
			if (child != id)
				ids.Add(child);
		}

		return ids;
	}

	/// <summary>
	/// The existing categories whose id occurs in the text.
	/// </summary>
	public static IReadOnlyCollection<Guid> CategoriesIn(string query)
	{
		HashSet<Guid> ids = new();

		// A null or empty query yields an empty set.
		if (string.IsNullOrEmpty(query))
			return ids;

		foreach (CategoriesRow category in Global.dataStorage.Categories)
		{
			// The comparison ignores case because Guid.ToString gives lower case while the text
			// may hold upper case.
			if (category.RowState != DataRowState.Deleted
				&& query.Contains(category.ID.ToString(), StringComparison.OrdinalIgnoreCase))
				ids.Add(category.ID);
		}

		return ids;
	}

	/// <summary>
	/// The entries that match the selection, newest first. In a category selection a split
	/// entry takes part through its lines, each with the value of the line.
	/// </summary>
	public IReadOnlyList<SelectedEntry> Find()
	{
		List<SelectedEntry> result = new();

		// A set gives constant-time lookups per entry; null keeps the meaning "all accounts".
		HashSet<Guid>? accounts = Accounts == null ? null : new HashSet<Guid>(Accounts);
		List<string> ignored = IgnoredTags as List<string> ?? IgnoredTags.ToList();
		// Only the date part of To counts, so the whole last day is included.
		DateTime to = To.Date.AddDays(1);

		foreach (EntriesRow entry in Global.dataStorage.Entries)
		{
			// Reading a deleted row's fields throws, so deleted rows are skipped first.
			if (entry.RowState == DataRowState.Deleted)
				continue;

			// From is inclusive including its time of day; the upper bound is the exclusive
			// midnight after To.
			if (entry.Date < From || entry.Date >= to)
				continue;

			if (accounts != null && !accounts.Contains(entry.AccountID))
				continue;

			// Entries of type "u" are left out unless IncludeTransfers is set.
			if (!IncludeTransfers && entry.Type == "u")
				continue;

			if (NonRecurring != null && entry.NonRecurring != NonRecurring.Value)
				continue;

			if (entry.ContainsIgnoredTag(ignored))
				continue;

			if (Kind == EntrySelectionKind.Category)
			{
				// In a category selection a split entry never matches through its own category.
				// When SplitLines is false it is left out entirely.
				if (entry.Type == "s")
				{
					if (SplitLines)
					{
						foreach (SplitEntriesRow line in entry.GetSplitEntriesRows())
						{
							// A line without a category, or whose category row is missing, counts
							// as Guid.Empty.
							Guid lineCategory = line.IsCategoryIDNull() || line.KategorienRow == null
								? Guid.Empty : line.CategoryID;

							// The sign is tested per line, so one split entry can yield several
							// results, or only some of its lines.
							if (CategoryIds.Contains(lineCategory) && SignMatches(line.Value))
								result.Add(new SelectedEntry(entry, line.Value, line.KategorienRow?.FullName ?? ""));
						}
					}
				}
				else
				{
					Decimal value = entry.Value;
					Guid category = entry.IsCategoryIDNull() || entry.KategorienRow == null
						? Guid.Empty : entry.CategoryID;

					if (CategoryIds.Contains(category) && SignMatches(value))
						result.Add(new SelectedEntry(entry, value, entry.KategorienRow?.FullName ?? ""));
				}
			}
			else
			{
				// Other kinds test the whole entry value; split entries are not broken into lines
				// here.
				if (!SignMatches(entry.Value) || !Matches(entry))
					continue;

				result.Add(new SelectedEntry(entry, entry.Value,
					entry.IsCategoryFullNameNull() ? "" : entry.CategoryFullName));
			}
		}

		// List.Sort is not stable, so entries with the same date can come out in any order.
		result.Sort((a, b) => b.Entry.Date.CompareTo(a.Entry.Date));
		return result;
	}

	/// <summary>
	/// Zero matches neither Income nor Expense.
	/// </summary>
	private bool SignMatches(decimal value) => Sign switch
	{
		EntrySign.Income => value > 0,
		EntrySign.Expense => value < 0,
		_ => true
	};

	/// <summary>
	/// Kinds not listed, including Category, match every entry.
	/// </summary>
	private bool Matches(EntriesRow row) => Kind switch
	{
		EntrySelectionKind.CategoryName => (row.IsCategoryFullNameNull() ? "" : row.CategoryFullName) == Text,
		EntrySelectionKind.FirstLevelCategory => (row.GetFirstLevelCategoriyName() ?? "") == Text,
		EntrySelectionKind.SecondLevelCategory => row.GetSecondLevelCategoriyName() == Text,
		EntrySelectionKind.Split => row.Type == "s",
		EntrySelectionKind.Recipient => Global.Payees.NameOf(row) == Text,
		EntrySelectionKind.Purpose => !row.IsPurposeNull() && row.Purpose == Text,
		EntrySelectionKind.Tag => row.GetTagsRows().Any(t => t.TagName == Text),
		EntrySelectionKind.Color => Global.entryColors.FindByName(EntryColors.NameOf(row)).caption == Text,
		_ => true
	};
}

/// <summary>
/// The chart helpers (colours, date labels, sums), and the base of the chart builders: a builder takes
/// the period, interval, accounts and ignored tags of the statistics settings and makes the chart data
/// in <see cref="Create"/>.
/// </summary>
public abstract class Graph
{
	/// <summary>The first day of the first interval.</summary>
	protected readonly DateTime mFrom;
	/// <summary>The first day of the last interval.</summary>
	protected readonly DateTime mTo;
	/// <summary>The length of an interval in months.</summary>
	protected readonly int mIntervall;
	/// <summary>The filter expression of the selected accounts, null for all accounts.</summary>
	protected readonly string? mAccountSelect;
	protected readonly List<string> mIgnoreTags;
	/// <summary>
	/// Kept per instance, so each builder starts again with the first category colour.
	/// </summary>
	private int mColorIndex;

	protected Graph(BaseGraphViewModel baseGraphViewModel)
	{
		// The group type's value is used as the number of months per interval.
		mIntervall = (int)baseGraphViewModel.SelectedGroupType;
		mFrom = baseGraphViewModel.GetFrom();
		DateTime to = baseGraphViewModel.GetTo();
		// mTo becomes the first day of the last interval. If To is in December with 3-month
		// intervals, that is the first of October; with monthly intervals, the first of December.
		mTo = new DateTime(to.Year, to.Month, 1).AddMonths(1 - mIntervall);
		mAccountSelect = baseGraphViewModel.GetAccountQuery();
		mIgnoreTags = baseGraphViewModel.GetIgnoredTags();
	}

	/// <summary>
	/// The chart data.
	/// </summary>
	public abstract bralevoStatistics Create();

	/// <summary>
	/// The sum of the split lines that match the category condition, over all split entries
	/// that match the given expression and, if given, the account selection.
	/// </summary>
	protected decimal GetSplitKatSum(string expression, string categoryCondition, string? p_accountSelect)
		=> Task.Run(() => GetSplitKatSumAsync(expression, categoryCondition, p_accountSelect)).GetAwaiter().GetResult();

	/// <summary>
	/// The next of the category colours, one per series of the chart.
	/// </summary>
	protected LiveChartsCore.Drawing.LvcColor GetNextColor() => GetColor(mColorIndex++);

	/// <summary>
	/// The label of the interval starting at <paramref name="dt"/>.
	/// </summary>
	protected string GetDateString(DateTime dt) => GetDateString(dt, (Intervall)mIntervall);

	/// <summary>
	/// The sum of the split lines that match the category condition, over all split entries
	/// that match the given expression and, if given, the account selection.
	/// </summary>
	public static async Task<decimal> GetSplitKatSumAsync(string expression, string categoryCondition, string? p_accountSelect)
	{
		decimal d = 0;
		// The expression is joined with AND, giving "<expression> AND Type='s'".
		string splitCondition = expression + string.Format(" AND {0}='s'",
			Global.dataStorage.Entries.TypeColumn.ColumnName);
		if (p_accountSelect != null)
			splitCondition += " AND (" + p_accountSelect + ")";
		foreach (EntriesRow row in Global.dataStorage.Entries.Select(splitCondition))
		{
			// One sum query runs per split entry that matches.
			decimal lines = await Global.dataStorage.SplitEntries.ComputeSumAsync(
				string.Format("{0}='" + row.ID + "' AND (" + categoryCondition + ")",
					Global.dataStorage.SplitEntries.EntryIDColumn.ColumnName));
			d += lines;
		}

		return d;
	}

	public static decimal GetDecimalValue(object? o)
	{
		// Null and DBNull give 0. Any boxed value that is not a decimal throws
		// InvalidCastException on unboxing.
		if (o == null) return 0;
		if (o is DBNull) return 0;

		return (decimal)o;
	}

	public static string GetDateString(DateTime dt, Intervall intervall)
	{
		// "y" is the current culture's year-month pattern.
		if (intervall == Intervall.Monthly) return dt.ToString("y");

		// Month 8 gives ceiling(8 / 3) = 3, so the third quarter.
		if (intervall == Intervall.Quater) return string.Format(Properties.Resources.QuaterWithYear,
			Math.Ceiling((decimal)dt.Month / 3), dt.Year);

		// Months 7 to 12 give the second half.
		if (intervall == Intervall.Half)
			return string.Format(Properties.Resources.HalfYearWithYear, Math.Ceiling((decimal)dt.Month / 6),
				dt.Year);

		if (intervall == Intervall.Yearly) return dt.Year.ToString();

		// Any other interval gets an empty label.
		return "";
	}

	/// <summary>
	/// The chart colours.
	/// </summary>
	public static LiveChartsCore.Drawing.LvcColor Primary => Lvc("#3370c7");
	public static LiveChartsCore.Drawing.LvcColor Income => Lvc("#2d8949");
	public static LiveChartsCore.Drawing.LvcColor Expense => Lvc("#3370c7");
	public static LiveChartsCore.Drawing.LvcColor IncomeLine => Lvc("#03642b");
	public static LiveChartsCore.Drawing.LvcColor ExpenseLine => Lvc("#0a4ba0");
	public static LiveChartsCore.Drawing.LvcColor Balance => Lvc("#da7a3f");
	public static LiveChartsCore.Drawing.LvcColor Highlight => Lvc("#1d97a3");

	/// <summary>
	/// The colours of the chart builders: bars of spending, income and other values, and the lines
	/// of averages and balance.
	/// </summary>
	public static LiveChartsCore.Drawing.LvcColor Red => Expense;
	public static LiveChartsCore.Drawing.LvcColor Green => Income;
	public static LiveChartsCore.Drawing.LvcColor Yellow => Highlight;
	public static LiveChartsCore.Drawing.LvcColor LineRed => ExpenseLine;
	public static LiveChartsCore.Drawing.LvcColor LineGreen => IncomeLine;
	public static LiveChartsCore.Drawing.LvcColor LineYellow => Balance;

	public static LiveChartsCore.Drawing.LvcColor GetColor(int i) => Lvc(ChartColors.Category(i));

	private static LiveChartsCore.Drawing.LvcColor Lvc(string hex)
	{
		var (r, g, b) = ChartColors.Rgb(hex);
		return new LiveChartsCore.Drawing.LvcColor(r, g, b);
	}
}
