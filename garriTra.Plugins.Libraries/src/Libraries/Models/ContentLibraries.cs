/*
 * Three selection policies for a tree of SelectorItem groups, each plugged into the base class's
 * RefreshSelection hook that runs when an item's IsSelected changes. ContentGroupsModel keeps one
 * selected item and its parent, ContentFiltersModel reports selected second-level items, and
 * ContentTagsModel reports second-level items or their selected children. Each suspends
 * notifications around its own IsSelected writes so they don't re-enter RefreshSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;

namespace garriTra.Plugins.Libraries.Models
{
    public class ContentGroupsModel : SelectorGroups, IContentGroups
    {
        [JsonConstructor]
        public ContentGroupsModel(List<SelectorItem> items) : base(items)
        {
            var firstItem = items.FirstOrDefault();

            // Suspended so these initial selections skip RefreshSelection, which leaves
            // SelectedItem null after construction.
            NotificationsSuspended = true;

            foreach (var item in items)
            {
                if (item.Items != null)
                    item.Items.OfType<SelectorItem>().First().IsSelected = true;
            }

            NotificationsSuspended = false;

            if ((firstItem?.Items?.FirstOrDefault()) is SelectorItem libraryItem)
                libraryItem.IsSelected = true;
        }

        protected override void RefreshSelection(SelectorItem selectorItem)
        {
            if (selectorItem == null)
                return;

            var wasSelected = selectorItem.IsSelected;

            // Only one item can be selected at the same time
            NotificationsSuspended = true;

            var currentSelCategory = SelectedItem;
            var currentSelCollection = currentSelCategory?.Parent as SelectorItem;
            // Example: with groups A(a1, a2) and B(b1) and a1 selected, picking a2 clears a1
            // because both share A. Picking b1 next clears A instead, so a2 keeps its own flag
            // while B and b1 become selected.
            var category = selectorItem.Parent as SelectorItem;

            // Within the same parent only the previous item is cleared, otherwise its parent is cleared
            if (currentSelCategory != null && (currentSelCollection == null || currentSelCollection == category))
                currentSelCategory.IsSelected = false;
            else if (currentSelCollection != null)
                currentSelCollection.IsSelected = false;

            // Select the corrent item
            selectorItem.IsSelected = true;
            if (category != null)
                category.IsSelected = true;

            // Get the selected item
            SelectedItem = selectorItem;

            // wasSelected is the value just set. An unselect (false or null) is undone by the
            // forced selection above and raises nothing.
            if (wasSelected == true)
                RaiseSelectionChanged();

            NotificationsSuspended = false;
        }
    }

    public class ContentFiltersModel : SelectorGroups, IContentFilters
    {
        [JsonConstructor]
        public ContentFiltersModel(List<SelectorItem> items) : base(items) { }

        protected override void RefreshSelection(SelectorItem selectorItem)
        {
            // Rebuilt on every call, including the null call from UnselectAll, from the direct
            // children of the top-level groups only. An IsSelected of null counts as unselected.
            SelectedItems = Items
                .OfType<SelectorItem>()
                .SelectMany(item => item.Items)
                .OfType<SelectorItem>()
                .Where(item => item.IsSelected == true)
                .ToList();
            RaiseSelectionChanged();
        }
    }

    public class ContentTagsModel : SelectorGroups, IContentTags
    {
        [JsonConstructor]
        public ContentTagsModel(List<SelectorItem> items) : base(items) { }

        protected override void RefreshSelection(SelectorItem selectorItem)
        {
            NotificationsSuspended = true;
            SelectorItem category = selectorItem?.Parent as SelectorItem;
            if (category != null)
                category.IsSelected = true;
            NotificationsSuspended = false;

            var tags = new List<SelectorItem>();
            foreach (var item in Items.SelectMany(e => e.Items).OfType<SelectorItem>().Where(i => i.IsSelected == true))
            {
                if (item.Items == null)
                    tags.Add(item);
                else
                {
                    var allTags = item.Items.OfType<SelectorItem>().ToList();
                    var selectedTags = allTags.Where(i => i.IsSelected == true).ToList();
                    // A category whose tags are all selected is reported as itself, otherwise only
                    // its selected tags are. Example: 3 of 3 selected gives the category, 2 of 3
                    // gives those two tags, and an empty tag list counts as fully selected.
                    if (allTags.Count == selectedTags.Count)
                        tags.Add(item);
                    else
                        tags.AddRange(selectedTags);
                }
            }
            SelectedItems = tags;

            RaiseSelectionChanged();
        }
    }
}
