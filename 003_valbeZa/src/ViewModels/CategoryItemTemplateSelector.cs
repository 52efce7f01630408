/*
 * Chooses the item template for category list entries. Entries whose Group starts with
 * "specialCategory" get DynamicItemTemplate, other ListItemViewModel entries get
 * CategoriesItemTemplate, and anything else falls back to the base selector.
 */
using calraFen.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa.ViewModels {
    public class CategoryItemTemplateSelector : DataTemplateSelector {
        public DataTemplate DynamicItemTemplate { get; set; }
        public DataTemplate CategoriesItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            ListItemViewModel listItem = item as ListItemViewModel;
            if (listItem != null) {
                if (listItem.Group.StartsWith("specialCategory")) {
                    return DynamicItemTemplate;
                } 
                return CategoriesItemTemplate; 
            }
            return base.SelectTemplate(item, container);
        }
    }

}
