#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace calraFen;

public partial class Data
{
    public partial class EntriesDataTable
    {
        internal const string TagsDisplayColumnName = "TagsDisplay";

        private DataColumn _tagsDisplayColumn;

        /// <summary>
        /// Starts at 0, so the first NextSorter call returns 1. The value only ever rises.
        /// </summary>
        private long _maxSorter;

        /// <summary>
        /// The highest sort number handed out or noted so far.
        /// </summary>
        public long MaxSorter => _maxSorter;

        /// <summary>
        /// A sort number after every one known: a new entry sorts last.
        /// </summary>
        public long NextSorter()
        {
            // Pre-increment: with 7 noted, this returns 8 and keeps 8 as the new maximum.
            return ++_maxSorter;
        }

        /// <summary>
        /// Notes the sort number of an entry read from a file, so that <see cref="NextSorter"/> stays above it.
        /// </summary>
        public void NoteSorter(long sorter)
        {
            // Lower or equal numbers leave the maximum alone, so files can be read in any order.
            if (sorter > _maxSorter)
                _maxSorter = sorter;
        }

        /// <summary>
        /// This hides DataTable.Select rather than overriding it. A call through a plain DataTable
        /// reference still gets DataRow[].
        /// </summary>
        public new EntriesRow[] Select(string filterExpression)
        {
            return (EntriesRow[])base.Select(filterExpression);
        }

        public new EntriesRow[] Select(string filterExpression, string sort)
        {
            return (EntriesRow[])base.Select(filterExpression, sort);
        }

        /// <summary>
        /// The sum of the amounts of the entries matching <paramref name="filter"/>, leaving out the entries that
        /// carry one of <paramref name="ignoredTags"/>.
        /// </summary>
        public decimal ComputeSum(string filter, IEnumerable<string> ignoredTags)
        {
            decimal sum = 0m;
            // DataTable.Select leaves out deleted rows by default. A filter that matches nothing
            // gives 0.
            foreach (EntriesRow row in Select(filter))
                if (!row.IsValueNull() && !row.ContainsIgnoredTag(ignoredTags))
                    sum += row.Value;
            return sum;
        }

        /// <summary>
        /// Runs on a thread-pool thread and reads the table as it stands while the task runs.
        /// </summary>
        public Task<decimal> ComputeSumAsync(string filter, IEnumerable<string> ignoredTags)
        {
            return Task.Run(() => ComputeSum(filter, ignoredTags));
        }

        /// <summary>
        /// Whether an entry of that day, amount and recipient exists already.
        /// </summary>
        public bool CheckForDuplicate(DateTime date, decimal value, string recipient)
        {
            // Only the day counts, not the time. A null recipient equals an empty one. Rows of
            // every account are searched.
            return Live().Any(row => !row.IsDateNull() && row.Date.Date == date.Date
                && !row.IsValueNull() && row.Value == value
                && (row.IsRecipientNull() ? "" : row.Recipient) == (recipient ?? ""));
        }

        /// <summary>
        /// The days and amounts of the entries of an account, to tell which imported records it knows.
        /// </summary>
        public DuplicateLookup DuplicatesOf(Guid accountId)
        {
            // Only day and amount are kept, so two entries of the same day and amount collapse
            // into one key. Rows missing account, date or value are left out.
            HashSet<(DateTime Date, decimal Value)> known = [];
            foreach (EntriesRow row in Live())
                if (!row.IsAccountIDNull() && row.AccountID == accountId && !row.IsDateNull() && !row.IsValueNull())
                    known.Add((row.Date.Date, row.Value));
            return new DuplicateLookup(known);
        }

        /// <summary>
        /// The date of the latest entry of the account; <see cref="DateTime.MinValue"/> when it has none.
        /// </summary>
        public DateTime LastEntryDate(Guid accountId)
        {
            DateTime last = DateTime.MinValue;
            foreach (EntriesRow row in Live())
                if (!row.IsAccountIDNull() && row.AccountID == accountId && !row.IsDateNull() && row.Date > last)
                    last = row.Date;
            return last;
        }

        /// <summary>
        /// A null Favorit counts as not favourite.
        /// </summary>
        public int FavoriteEntriesCount() => Live().Count(row => !row.IsFavoritNull() && row.Favorit);

        public int SplitEntriesCount() => Live().Count(row => row.Type == "s");

        public int TransferEntriesCount() => Live().Count(row => row.Type == "u");

        /// <summary>
        /// Deleted rows throw when their fields are read, so every query here goes through this
        /// filter.
        /// </summary>
        private IEnumerable<EntriesRow> Live()
            => Rows.Cast<EntriesRow>().Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached);
    }

    public partial class EntriesRow
    {
        /// <summary>
        /// The other half of this transfer, if it still exists.
        /// </summary>
        public EntriesRow GetContraEntry()
        {
            if (IsContraEntryIDNull())
                return null;
            EntriesRow contra = tableEntries.FindByID(ContraEntryID);
            // A deleted row stays in the table until its changes are accepted, so FindByID can
            // still return it; it is treated as gone.
            return contra == null || contra.RowState == DataRowState.Deleted ? null : contra;
        }

        public bool HasContraEntry()
        {
            return GetContraEntry() != null;
        }

        public bool ContainsTag(string tag)
        {
            return GetTagsRows().Any(row => string.Equals(row.TagName, tag, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Whether the entry carries one of the tags that statistics leave out.
        /// </summary>
        public bool ContainsIgnoredTag(IEnumerable<string> ignoredTags)
        {
            // A null list leaves nothing out.
            if (ignoredTags == null)
                return false;
            // Case is ignored in the current culture, so "Rent" matches "rent".
            return GetTagsRows().Any(row => ignoredTags.Contains(row.TagName, StringComparer.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The entry's tags as the list shows them: "tag1, tag2".
        /// </summary>
        public string Tags()
        {
            // Tags without a name are skipped. An entry without tags gives "".
            return string.Join(", ", GetTagsRows().Where(row => !row.IsTagNameNull()).Select(row => row.TagName));
        }

        /// <summary>
        /// Writes <see cref="Tags"/> into the tags display column the list filters and sorts by.
        /// </summary>
        public void RefreshTagsDisplay()
        {
            // A deleted row cannot be written. Tables without the display column are left as they
            // are.
            if (RowState == DataRowState.Deleted || !Table.Columns.Contains(EntriesDataTable.TagsDisplayColumnName))
                return;
            string tags = Tags();
            // This writes only on a change, because assigning even an equal value marks the row
            // Modified and raises column events.
            if (!Equals(this[EntriesDataTable.TagsDisplayColumnName], tags))
                this[EntriesDataTable.TagsDisplayColumnName] = tags;
        }

        /// <summary>
        /// The category name the list shows: the category's name, or the transfer or split text.
        /// </summary>
        public string GetCategoryName()
        {
            return IsCategoryNameNull() ? "" : CategoryName;
        }

        /// <summary>
        /// The category name with its parent in front, "Parent:Child".
        /// </summary>
        public string CategoryNameWithParent()
        {
            return IsCategoryFullNameNull() ? "" : CategoryFullName;
        }

        /// <summary>
        /// The name of the entry's category when it is a subcategory; null for a top category or none.
        /// </summary>
        public string GetFirstLevelCategoriyName()
        {
            CategoriesRow category = IsCategoryIDNull() ? null : KategorienRow;
            // CategoriesRowParent is also null when ParentID names no existing row. That case
            // counts as a top category.
            if (category == null || category.IsParentIDNull() || category.CategoriesRowParent == null)
                return null;
            return category.Name;
        }

        /// <summary>
        /// The name of the top category the entry belongs to: the parent of its category, or the category itself.
        /// Empty without category.
        /// </summary>
        public string GetSecondLevelCategoriyName()
        {
            CategoriesRow category = IsCategoryIDNull() ? null : KategorienRow;
            if (category == null)
                return "";
            // Only one level up: in a deeper tree this returns the direct parent, not the root.
            CategoriesRow parent = category.IsParentIDNull() ? null : category.CategoriesRowParent;
            return (parent ?? category).IsNameNull() ? "" : (parent ?? category).Name;
        }

        /// <summary>
        /// Sets the category of that name. False when there is none.
        /// </summary>
        public bool SetCategoryByName(string name)
        {
            // When no category has that name, CategoryID is left unchanged.
            Guid? id = ((Data)Table.DataSet).Categories.FindByName(name);
            if (!id.HasValue)
                return false;
            CategoryID = id.Value;
            return true;
        }

        /// <summary>
        /// Date, recipient, purpose, amount and category, one per line.
        /// </summary>
        public string ToShortString()
        {
            return TransferLookup.FromRow(this).ToShortString();
        }
    }
}
