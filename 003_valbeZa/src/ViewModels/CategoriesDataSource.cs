/*
 * Builds a flat, grouped category list where each subcategory is placed directly after its parent
 * and the parent's earlier subcategories. Rows are read sorted by parent Id and then name,
 * top-level rows are appended, and child rows are inserted after their parent's block. Each item
 * is grouped by its income flag.
 */
using calraFen;
using static calraFen.Data;
using calraFen.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows.Interop;

using static System.Net.Mime.MediaTypeNames;

namespace valbeZa.ViewModels {
    public class CategoriesDataSource {
        /// <summary>
        /// The list is kept between calls, so calling Load again appends another copy of every
        /// category.
        /// </summary>
        private ObservableCollection<ListItemViewModel> Categories = new ObservableCollection<ListItemViewModel>();

        public ObservableCollection<ListItemViewModel> Load() {
            // DataTable sorting places null ParentID values first, so every top-level category is
            // added before any child looks for its parent.
            foreach (System.Data.DataRow r in Global.dataStorage.Categories.Select("", $"{Global.dataStorage.Categories.ParentIDColumn.ColumnName},{Global.dataStorage.Categories.NameColumn.ColumnName}")) {
                CategoriesRow row = (CategoriesRow)r;
                ListItemViewModel groupedItem = new ListItemViewModel(!row.IsIncomeNull() && row.Income ? "Einnahmen" : "Ausgaben", row.Name, row.ID, !row.IsParentIDNull());
                if (row.IsParentIDNull()) {
                    Categories.Add(groupedItem);
                } else {
                    int index = IndexOfCategory(row.ParentID);
                    // A child whose parent is not in the list is dropped.
                    if (index >= 0) {
                        Categories.Insert(index + 1, groupedItem);
                    }
                }
            }
            return Categories;
        }

        /// <summary>
        /// Returns the index of the last consecutive subitem after the parent, or the parent's own
        /// index, and -1 if the parent is absent. For example, inserting A2 into [A, A1, B] finds A
        /// at 0, steps to A1 at 1, returns 1, and A2 goes to index 2.
        /// </summary>
        int IndexOfCategory(Guid parentID) {
            int index = 0;
            foreach (ListItemViewModel category in Categories) {
                if (category.Id == parentID) {
                    while (index + 1 < Categories.Count && Categories[index + 1].IsSubItem) {
                        ++index;
                    }
                    return index;
                }
                ++index;
            }
            return -1;
        }
    }
}
