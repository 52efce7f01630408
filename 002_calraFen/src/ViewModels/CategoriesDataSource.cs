using System.Collections.ObjectModel;

namespace calraFen.ViewModels
{
    /// <summary>
    /// Builds a flat list in which each root category is followed by its sub categories, sorted by
    /// name.
    /// </summary>
    public class CategoriesDataSource
    {
        private ObservableCollection<ListItemViewModel> Categories = new ObservableCollection<ListItemViewModel>();
        public ObservableCollection<ListItemViewModel> Load()
        {
            // items sorted by parent and name
            var rootItems = Global.dataStorage.Categories.Select("", string.Format("{0},{1}", Global.dataStorage.Categories.ParentIDColumn.ColumnName, Global.dataStorage.Categories.NameColumn.ColumnName));
            foreach (Data.CategoriesRow row in rootItems)
            {
                // A null Income counts as expenses.
                ListItemViewModel cv = new ListItemViewModel(!row.IsIncomeNull() && row.Income?"Einnahmen":"Ausgaben", row.Name, row.ID, !row.IsParentIDNull());
                // insert root item into list
                if (row.IsParentIDNull())
                {
                    Categories.Add(cv);
                }
                else
                {
                    // insert sub item into list after its parent's subtree
                    int parentIndex = IndexOfCategory(row.ParentID);

                    // A sub item whose parent is not in the list yet is dropped. Inserting after
                    // the parent's last sub item keeps the name order from the sort.
                    if (parentIndex >= 0)
                        Categories.Insert(parentIndex + 1, cv);
                }
            }

            return Categories;
        }

        // get index of a parent.
        // Skips the parent's subtree to avoid inserting a subitem in the middle of another parent's subtree.
        // This way we can be sure the resulting list is really sorted
        private int IndexOfCategory(Guid parentID)
        {
            int index = 0;
            foreach (ListItemViewModel cv in Categories)
            {
                if (cv.Id == parentID)
                {
					// skip subtrees
					while (index + 1 < Categories.Count && Categories[index + 1].IsSubItem)
						index++;

                    return index;
                }

                index++;
            }

            // -1 when no item has this ID.
            return -1;
        }
    }
}
