using System;
using System.Collections;
using System.Collections.Generic;

namespace calraFen.Controls {
  /// <summary>Fills lists with the categories, each subcategory placed after its parent.</summary>
  public static class bralevoCategoryListControlHelper {
    public static List<bralevoComboBoxItem> Items(bool parentsOnly = false, bool usedOnly = false) {
      List<bralevoComboBoxItem> items = new List<bralevoComboBoxItem>();
      FillComboBox(items, parentsOnly, usedOnly);
      return items;
    }

    /// <summary>The category's name, preceded by its parent's name when it has one.</summary>
    public static string FullName(Data.CategoriesRow category) {
      Data.CategoriesRow parent = category.IsParentIDNull() ? null : category.CategoriesRowParent;
      return parent != null ? parent.Name + ":" + category.Name : category.Name;
    }

    /// <summary>
    /// Refills the list: the top categories sorted income first, then by name, each followed by its
    /// subcategories. With usedOnly, a category without entries or subcategories is left out.
    /// </summary>
    public static void FillComboBox(IList boxItems, bool parentsOnly, bool usedOnly) {
      boxItems.Clear();
      // DBNull sorts before any value, so top categories come first and each parent is already in
      // the list when its subcategories arrive. With Income DESC, income categories precede
      // expense ones.
      string sort = string.Format("{0},{1} DESC,{2}",
          Global.dataStorage.Categories.ParentIDColumn.ColumnName,
          Global.dataStorage.Categories.IncomeColumn.ColumnName,
          Global.dataStorage.Categories.NameColumn.ColumnName);
      foreach (Data.CategoriesRow category in Global.dataStorage.Categories.Select("", sort)) {
        // Split entries count as uses too, so a category used only in splits is still kept.
        int uses = category.GetEntriesRows().Length + category.GetSplitEntriesRows().Length;
        // A parent with subcategories is kept even without entries of its own, so its
        // subcategories still have a place to follow it.
        if (usedOnly && uses == 0 && category.GetSubcategories().Length == 0)
          continue;

        bralevoComboBoxItem item = new bralevoComboBoxItem(
            !category.IsIncomeNull() && category.Income ? bralevoComboBoxItem.ItemType.Income : bralevoComboBoxItem.ItemType.Expense,
            category.ID, category.Name, !category.IsParentIDNull(), uses, category.Keywords) {
          FullName = FullName(category)
        };
        if (category.IsParentIDNull())
          boxItems.Add(item);
        else if (!parentsOnly)
          boxItems.Insert(IndexOfItemToInsert(category.ParentID, boxItems), item);
      }
    }

    /// <summary>The position after the item with the given id and the subitems following it; 0 if none has it.</summary>
    public static int IndexOfItemToInsert(Guid ID, IList collection) {
      for (int index = 0; index < collection.Count; index++) {
        if (((bralevoComboBoxItem)collection[index]).ID != ID)
          continue;

        int offset = 1;
        // Steps past the subitems already after the parent, so a new subcategory lands after its
        // earlier siblings and the name order holds.
        while (collection.Count > index + offset && ((bralevoComboBoxItem)collection[index + offset]).IsSubItem)
          offset++;
        return index + offset;
      }
      return 0;
    }
  }
}
