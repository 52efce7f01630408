/*
 * Filters and orders entries for the entries view in two forms that must stay in step: Apply tests
 * typed rows in memory, and ToRowFilter writes the same tests as a row filter string. With no
 * filter active only the last two years count; otherwise each set option adds an AND condition.
 * The text search applies in both cases. Changing one method needs the matching change in the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using calraFen;
using static calraFen.Data;
using calraFen.Categorizing;

namespace calraFen.Logic
{
	/// <summary>
	/// Filter for the entries view in two forms that agree with each other: <see cref="Apply"/> filters
	/// the typed rows in memory, <see cref="ToRowFilter"/> builds the equivalent row filter expression.
	/// </summary>
	public static class EntryFilter
	{
		/// <summary>
		/// Throws on a null argument. The conditions are chained lazily and run only when the
		/// caller enumerates the result.
		/// </summary>
		public static IEnumerable<EntriesRow> Apply(IEnumerable<EntriesRow> rows, bralevoFilter filter)
		{
			ArgumentNullException.ThrowIfNull(rows);
			ArgumentNullException.ThrowIfNull(filter);

			IEnumerable<EntriesRow> result = rows;

			if (!filter.IsFilterActive())
			{
				// Without an active filter, only bookings from the last two years, counted back
				// from today, are shown.
				result = result.Where(row => row.Date >= DateTime.Today.AddYears(-2));
			}
			else
			{
				if (filter.Year != 0)
				{
					DateTime from = new DateTime(filter.Year, 1, 1);
					DateTime to = from.AddYears(1);
					// Month takes precedence over quarter, and both count only when Year is set:
					// Quater 3 moves the range to July 1 up to, but excluding, October 1.
					if (filter.Month != 0)
					{
						from = from.AddMonths(filter.Month - 1);
						to = from.AddMonths(1);
					}
					else if (filter.Quater != 0)
					{
						from = from.AddMonths((filter.Quater - 1) * 3);
						to = from.AddMonths(3);
					}
					result = result.Where(row => row.Date >= from && row.Date < to);
				}

				if (filter.FilterObjects)
				{
					result = result.Where(row => !row.IsObjectIDNull());
				}

				if (filter.ShowNonVerified)
				{
					result = result.Where(row => row.IsVerifiedDateNull());
				}

				if (filter.FilterCategory != null)
				{
					result = result.Where(row => !row.IsCategoryIDNull()
						&& row.CategoryID == filter.FilterCategory.Id);
				}

				if (filter.FilterTag != null)
				{
					result = result.Where(row => row.ContainsTag(filter.FilterTag.Text));
				}

				if (filter.FilterEmptyCategories)
				{
					// Keeps only uncategorised rows whose type is neither "u" nor the split type
					// "s".
					result = result.Where(row => row.IsCategoryIDNull()
						&& row.Type != "u" && row.Type != "s");
				}

				if (filter.FilterAutoCategories)
				{
					result = result.Where(CategoryOrigin.IsAutomatic);
				}

				if (filter.FilterFavorites)
				{
					result = result.Where(row => row.Favorit);
				}
			}

			// Runs whether or not a filter is active, so without one it searches only within the
			// two-year window.
			if (filter.IsSearchActive())
			{
				string searchString = filter.SearchString ?? string.Empty;
				// Case-insensitive substring match over the listed fields. Payee is read through
				// the indexer with as string, so a DBNull value yields null and simply fails the
				// test. PayeePayerAcctNo and EndToEndId are null-checked before access.
				result = result.Where(row =>
					row.Recipient?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| (row["Payee"] as string)?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.CategoryFullName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.ObjectName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.Purpose?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.Notes?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.Record?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.SpecialComment?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.SecurityName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.SecurityISIN?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.SecurityWKN?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| row.AmazonOrderNumber?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true
					|| (!row.IsPayeePayerAcctNoNull()
						&& row.PayeePayerAcctNo.Contains(searchString, StringComparison.OrdinalIgnoreCase))
					|| (!row.IsEndToEndIdNull()
						&& row.EndToEndId.Contains(searchString, StringComparison.OrdinalIgnoreCase)));
			}

			// Newest first; the ID breaks ties so rows sharing a date keep a fixed order.
			return result.OrderByDescending(row => row.Date).ThenByDescending(row => row.ID);
		}

		/// <summary>
		/// The row filter expression equivalent to <see cref="Apply"/>. The account clause comes first:
		/// one dataset holds all accounts.
		/// </summary>
		public static string ToRowFilter(Guid accountId, bralevoFilter filter)
		{
			ArgumentNullException.ThrowIfNull(filter);

			// Dates go between # signs, and text and Guids between single quotes, as the row
			// filter syntax expects.
			List<string> conditions = new()
			{
				$"AccountID = '{accountId}'"
			};

			if (!filter.IsFilterActive())
			{
				conditions.Add("Date >= #" + DateTime.Today.AddYears(-2).ToString("yyyy/MM/dd") + "#");
			}
			else
			{
				if (filter.Year != 0)
				{
					DateTime from = new DateTime(filter.Year, 1, 1);
					DateTime to = from.AddYears(1);
					if (filter.Month != 0)
					{
						from = from.AddMonths(filter.Month - 1);
						to = from.AddMonths(1);
					}
					else if (filter.Quater != 0)
					{
						from = from.AddMonths((filter.Quater - 1) * 3);
						to = from.AddMonths(3);
					}
					// The same half-open range as in Apply.
					conditions.Add($"Date >= #{from:yyyy/MM/dd}# AND Date < #{to:yyyy/MM/dd}#");
				}

				if (filter.FilterObjects)
				{
					conditions.Add("ObjectID IS NOT NULL");
				}

				if (filter.ShowNonVerified)
				{
					conditions.Add("VerifiedDate IS NULL");
				}

				if (filter.FilterCategory != null)
				{
					// The same ID test as in Apply.
					conditions.Add($"CategoryID = '{filter.FilterCategory.Id}'");
				}

				if (filter.FilterTag != null)
				{
					// Exact element match in the comma-separated display, not Contains: tag "arzt"
					// must not match "sarzt".
					string escapedTag = filter.FilterTag.Text.Replace("'", "''");
					// The equality branch needs only doubled quotes, while the LIKE branches also
					// need escaped wildcards. A TagsDisplay of "arzt, zahn" matches the tag "arzt"
					// through the second pattern.
					string likeTag = EscapeLike(filter.FilterTag.Text);
					conditions.Add($"(TagsDisplay = '{escapedTag}' OR TagsDisplay LIKE '{likeTag}, %' "
						+ $"OR TagsDisplay LIKE '%, {likeTag}' OR TagsDisplay LIKE '%, {likeTag}, %')");
				}

				if (filter.FilterEmptyCategories)
				{
					conditions.Add("CategoryID IS NULL AND Type <> 'u' AND Type <> 's'");
				}

				if (filter.FilterAutoCategories)
				{
					// A category counts as automatic when its origin is set and not "none".
					conditions.Add("CategoryOrigin IS NOT NULL AND CategoryOrigin <> 'none'");
				}

				if (filter.FilterFavorites)
				{
					conditions.Add("Favorit = True");
				}
			}

			if (filter.IsSearchActive())
			{
				// Escaped once and reused in every LIKE clause; unescaped, a % or * typed by the
				// user would act as a wildcard.
				string escaped = EscapeLike(filter.SearchString ?? "");
				conditions.Add($"(Recipient LIKE '%{escaped}%' OR Payee LIKE '%{escaped}%' "
					+ $"OR CategoryFullName LIKE '%{escaped}%' OR ObjectName LIKE '%{escaped}%' "
					+ $"OR Purpose LIKE '%{escaped}%' OR Notes LIKE '%{escaped}%' OR Record LIKE '%{escaped}%' "
					+ $"OR SpecialComment LIKE '%{escaped}%' OR SecurityName LIKE '%{escaped}%' "
					+ $"OR SecurityISIN LIKE '%{escaped}%' OR SecurityWKN LIKE '%{escaped}%' "
					+ $"OR AmazonOrderNumber LIKE '%{escaped}%' OR PayeePayerAcctNo LIKE '%{escaped}%' "
					+ $"OR EndToEndId LIKE '%{escaped}%')");
			}

			// Joining with AND makes the account clause restrict every other condition.
			return string.Join(" AND ", conditions);
		}

		/// <summary>
		/// Doubles the quote and escapes the LIKE wildcards, so the value stays inside its literal.
		/// </summary>
		private static string EscapeLike(string value)
			=> value.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
	}
}
