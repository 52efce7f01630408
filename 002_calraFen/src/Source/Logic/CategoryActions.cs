using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using calraFen.Categorizing;
using static calraFen.Data;

namespace calraFen.Logic;

/// <summary>
/// What deleting or merging categories does to the transfers that used them.
/// </summary>
public static class CategoryActions
{
    /// <summary>
    /// How many distinct transfers use the category, directly or through one of their splits.
    /// </summary>
    public static int UsageCount(CategoriesRow category)
    {
        // Distinct counts a transfer once, even when it and several of its splits all carry the
        // category.
        return Entries(category).Select(e => e.ID)
            .Concat(Splits(category).Select(s => s.EntryID))
            .Distinct()
            .Count();
    }

    /// <summary>
    /// Deletes the given categories.
    /// </summary>
    /// <remarks>
    /// Transfers and splits that were categorised automatically with a deleted category have their
    /// categorisation cleared first. The accounts whose transfers used a deleted category are returned.
    /// </remarks>
    public static ISet<Guid> Delete(IEnumerable<CategoriesRow> categories)
    {
        HashSet<Guid> accounts = [];
        // The list is fixed before any row is deleted, so the deletions do not change what is
        // enumerated.
        foreach (CategoriesRow category in Live(categories).ToList())
        {
            // Collected before the automatic categorisations are cleared, so accounts of transfers
            // that lose the category are still returned.
            accounts.UnionWith(AccountsUsing(category));

            // Copied to a list because clearing the categorisation changes the rows the category
            // reaches. Manually set categorisations are not cleared here.
            foreach (EntriesRow transfer in Entries(category).Where(CategoryOrigin.IsAutomatic).ToList())
                CategoryOrigin.Set(transfer, null, null);
            foreach (SplitEntriesRow split in Splits(category).Where(CategoryOrigin.IsAutomatic).ToList())
                CategoryOrigin.Set(split, null, null);

            // Deleted only after its transfers and splits have been dealt with.
            category.Delete();
        }
        return accounts;
    }

    /// <summary>
    /// Merges the given categories into a target taken from the same list.
    /// </summary>
    /// <remarks>
    /// Every transfer and split that used a merged category is moved to the target, keeping the origin
    /// of its categorisation. The merged categories are then deleted.
    /// </remarks>
    /// <returns>The accounts whose transfers were moved.</returns>
    public static ISet<Guid> Merge(IEnumerable<CategoriesRow> categories, CategoriesRow target, string newName)
    {
        HashSet<Guid> accounts = [];

        // The target is renamed even when no other category is merged into it.
        target.Name = newName;

        // The target is left out so that it is neither moved into itself nor deleted.
        foreach (CategoriesRow merged in Live(categories).Where(c => c.ID != target.ID).ToList())
        {
            foreach (EntriesRow transfer in Entries(merged).ToList())
            {
                CategoryOrigin.Set(transfer, target.ID, CategoryOrigin.Of(transfer));
                accounts.Add(transfer.AccountID);
            }
            foreach (SplitEntriesRow split in Splits(merged).ToList())
            {
                CategoryOrigin.Set(split, target.ID, CategoryOrigin.Of(split));
                // A split counts for the account of the transfer it belongs to; Splits never
                // yields one without a transfer.
                accounts.Add(split.EntriesRow.AccountID);
            }

            merged.Delete();
        }

        return accounts;
    }

    /// <summary>
    /// The accounts whose transfers carry the category, directly or by one of its splits.
    /// </summary>
    static IEnumerable<Guid> AccountsUsing(CategoriesRow category)
    {
        return Entries(category).Select(e => e.AccountID)
            .Concat(Splits(category).Select(s => s.EntriesRow.AccountID));
    }

    /// <summary>
    /// Rows already marked deleted are skipped, so they are neither counted nor changed.
    /// </summary>
    static IEnumerable<EntriesRow> Entries(CategoriesRow category) =>
        category.GetEntriesRows().Where(e => e.RowState != DataRowState.Deleted);

    /// <summary>
    /// Splits without a parent transfer are dropped, so EntriesRow can be read without a null
    /// check.
    /// </summary>
    static IEnumerable<SplitEntriesRow> Splits(CategoriesRow category) =>
        category.GetSplitEntriesRows()
                .Where(s => s.RowState != DataRowState.Deleted && s.EntriesRow is not null);

    /// <summary>Drops rows that are not in a table any more.</summary>
    static IEnumerable<CategoriesRow> Live(IEnumerable<CategoriesRow> categories) =>
        categories.Where(c => c is not null
            && c.RowState != DataRowState.Deleted && c.RowState != DataRowState.Detached);
}
