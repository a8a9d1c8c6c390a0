// Stand-in for Syncfusion.DataSource, which no package registry serves: the grouping and
// sorting settings a list shows its items by.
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
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();
        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();
        public IEnumerable Source { get; set; }
        public IList<object> DisplayItems { get; private set; } = new List<object>();

        /// <summary>Sorts the source by the sort descriptors into DisplayItems.</summary>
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
            DisplayItems = (sorted ?? items).ToList();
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
