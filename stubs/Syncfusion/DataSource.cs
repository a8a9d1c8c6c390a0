// Stand-in for Syncfusion.DataSource, which no package registry serves: the grouping and
// sorting settings a list shows its items by; DisplayItems holds the source in that order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending, Descending
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
        public Func<object, object> KeySelector { get; set; }
    }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class DataSource
    {
        /// <summary>
        /// Refresh never reads these, so DisplayItems stays a flat sorted list, unlike Syncfusion's
        /// DataSource, which groups its display items by its group descriptors.
        /// </summary>
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();
        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();
        public IEnumerable Source { get; set; }
        public ObservableCollection<object> DisplayItems { get; } = new ObservableCollection<object>();

        /// <summary>Sorts the source by the sort descriptors into DisplayItems; a list showing them follows.</summary>
        public void Refresh()
        {
            var items = Source?.Cast<object>() ?? Enumerable.Empty<object>();
            IOrderedEnumerable<object> sorted = null;
            foreach (var sort in SortDescriptors)
            {
                Func<object, object> key = item => item.GetType().GetProperty(sort.PropertyName)?.GetValue(item);
                bool ascending = sort.Direction == ListSortDirection.Ascending;
                sorted = sorted == null
                    ? (ascending ? items.OrderBy(key) : items.OrderByDescending(key))
                    : (ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key));
            }
            var display = (sorted ?? items).ToList();
            DisplayItems.Clear();
            foreach (var item in display)
                DisplayItems.Add(item);
        }
    }
}

namespace Syncfusion.DataSource.Extensions
{
    public static class DataSourceExtensions
    {
        public static List<object> ToList(this IEnumerable source)
        {
            return Enumerable.ToList(source.Cast<object>());
        }
    }
}
