// Part of the phone stand-in: the text screen. It shows the page on top as text, numbers what
// can be used, and carries out the typed commands (tap, set, swipe, hold, scroll, back, menu) on
// the real Xamarin.Forms objects. It answers alerts and action sheets from typed input and sends
// Appearing and Disappearing as pages come and go, as a phone does. A list shows as many rows as
// the screen's height holds and announces the rows that come into view (ItemAppearing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Screen
    {
        public class Dialog
        {
            public string Title, Message;
            public List<string> Choices = new List<string>();
            public Action<string> Answer;
        }

        readonly List<object> _targets = new List<object>();
        readonly Queue<Dialog> _dialogs = new Queue<Dialog>();
        readonly Dictionary<Xamarin.Forms.ListView, InView> _lists = new Dictionary<Xamarin.Forms.ListView, InView>();
        Page _shown;

        /// <summary>The part of a list in view: its first row, where it was announced, and the items announced as shown.</summary>
        class InView
        {
            public int Top, AnnouncedTop;
            public List<object> Items = new List<object>();
        }

        /// <summary>The rows a list shows at once: the screen's height at 48 pixels a row.</summary>
        static int RowsInView => Math.Max(1, ZenreRex.Core.App.ScreenHeight / 48);

        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => _dialogs.Enqueue(new Dialog
            {
                Title = a.Title,
                Message = a.Message,
                Choices = new[] { a.Accept, a.Cancel }.Where(c => c != null).ToList(),
                Answer = choice => a.SetResult(a.Accept != null && choice == a.Accept)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => _dialogs.Enqueue(new Dialog
            {
                Title = a.Title,
                Choices = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(c => c != null).ToList(),
                Answer = choice => a.SetResult(choice)
            }));
        }

        public Dialog PendingDialog => _dialogs.Count > 0 ? _dialogs.Peek() : null;

        /// <summary>Answers the open alert or action sheet with a choice's number or text.</summary>
        public void AnswerDialog(string input)
        {
            var dialog = _dialogs.Dequeue();
            var choice = int.TryParse(input, out int n) && n >= 1 && n <= dialog.Choices.Count ? dialog.Choices[n - 1]
                : dialog.Choices.FirstOrDefault(c => string.Equals(c, input, StringComparison.CurrentCultureIgnoreCase)) ?? dialog.Choices.LastOrDefault();
            dialog.Answer(choice);
        }

        /// <summary>The page the user sees: the top modal page, else the shown page of the containers.</summary>
        public static Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                if (main == null)
                    return null;
                var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
                return Leaf(page);
            }
        }

        static Page Leaf(Page page)
        {
            switch (page)
            {
                case MasterDetailPage md:
                    return md.IsPresented || md.Detail == null ? md.Master : Leaf(md.Detail);
                case NavigationPage nav:
                    return Leaf(nav.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>
        /// Lets the pages show alerts, sends Appearing and Disappearing where the shown page changed
        /// and announces the list rows that came into view; true where it did either.
        /// </summary>
        public bool Sync()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return false;
            foreach (var page in AllPages(main))
                page.IsPlatformEnabled = true;
            var current = CurrentPage;
            bool changed = current != _shown;
            if (changed)
            {
                _shown?.SendDisappearing();
                _shown = current;
                _shown?.SendAppearing();
            }
            if (current is ContentPage content)
                foreach (var list in Lists(content.Content).ToList())
                    changed |= Announce(list);
            return changed;
        }

        static IEnumerable<Xamarin.Forms.ListView> Lists(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is Xamarin.Forms.ListView list)
                yield return list;
            var children = element switch
            {
                ScrollView scroll => new Element[] { scroll.Content },
                ContentView view => new Element[] { view.Content },
                Layout<View> layout => layout.Children,
                _ => Enumerable.Empty<Element>()
            };
            foreach (var child in children)
                foreach (var inner in Lists(child))
                    yield return inner;
        }

        InView ViewOf(Xamarin.Forms.ListView list)
        {
            if (!_lists.TryGetValue(list, out var view))
            {
                _lists[list] = view = new InView();
                list.ScrollToRequested += (s, e) => ScrollTo(list, ((ITemplatedItemsListScrollToRequestedEventArgs)e).Item, e.Position);
                list.IsPlatformEnabled = true;
            }
            return view;
        }

        static List<object> ItemsOf(Xamarin.Forms.ListView list) => list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        /// <summary>
        /// Keeps the rows in view inside the list and announces those that came into view, in the
        /// order they enter: from the bottom up where the view moved up, else from the top down.
        /// </summary>
        bool Announce(Xamarin.Forms.ListView list)
        {
            var view = ViewOf(list);
            var items = ItemsOf(list);
            view.Top = Math.Max(0, Math.Min(view.Top, items.Count - RowsInView));
            var shown = items.Skip(view.Top).Take(RowsInView).ToList();
            var before = view.Items;
            var order = Enumerable.Range(0, shown.Count);
            if (view.Top < view.AnnouncedTop)
                order = order.Reverse();
            view.Items = shown;
            view.AnnouncedTop = view.Top;
            bool announced = false;
            // Rows that leave the view never get SendCellDisappearing in this stub, so
            // ItemDisappearing never fires, while Xamarin.Forms renderers on a device raise it as
            // rows scroll off.
            foreach (int i in order.Where(i => !before.Contains(shown[i])).ToList())
            {
                list.SendCellAppearing(list.TemplatedItems[view.Top + i]);
                announced = true;
            }
            return announced;
        }

        /// <summary>Moves the rows in view as the list's ScrollTo asks.</summary>
        void ScrollTo(Xamarin.Forms.ListView list, object item, ScrollToPosition position)
        {
            var view = ViewOf(list);
            int index = ItemsOf(list).IndexOf(item);
            if (index < 0)
                return;
            view.Top = position switch
            {
                ScrollToPosition.Start => index,
                ScrollToPosition.End => index - RowsInView + 1,
                ScrollToPosition.Center => index - RowsInView / 2,
                _ => index < view.Top ? index : index >= view.Top + RowsInView ? index - RowsInView + 1 : view.Top
            };
            Announce(list);
        }

        static IEnumerable<Page> AllPages(Page page)
        {
            yield return page;
            IEnumerable<Page> children = page switch
            {
                MasterDetailPage md => new[] { md.Master, md.Detail },
                NavigationPage nav => nav.Navigation.NavigationStack,
                _ => Enumerable.Empty<Page>()
            };
            foreach (var child in children.Concat(page.Navigation.ModalStack).Where(c => c != null && c != page).Distinct())
                foreach (var p in AllPages(child))
                    yield return p;
        }

        /// <summary>The shown page as text, with every usable part numbered.</summary>
        public string Render()
        {
            _targets.Clear();
            var page = CurrentPage;
            var text = new StringBuilder();
            if (page == null)
                return "(no page)";
            text.AppendLine($"=== {page.Title} ===");
            foreach (var item in page.ToolbarItems.Concat(ContainerToolbar(page)))
                text.AppendLine($"{Number(item)} [{item.Text}]");
            if (page is ContentPage content)
                Write(content.Content, text, "");
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// This is always empty in this stub, so only the shown page's own ToolbarItems get
        /// numbers, while on a device the toolbar also gathers items from the enclosing navigation
        /// and master-detail pages.
        /// </summary>
        static IEnumerable<ToolbarItem> ContainerToolbar(Page page) => Enumerable.Empty<ToolbarItem>();

        string Number(object target)
        {
            _targets.Add(target);
            return $"{_targets.Count,3}";
        }

        void Write(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case null:
                    return;
                case Xamarin.Forms.ListView list:
                    WriteList(list, text, indent);
                    return;
                case Button button:
                    text.AppendLine($"{Number(button)} {indent}({(string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text)}){(button.IsEnabled ? "" : " (disabled)")}");
                    return;
                case SearchBar search:
                    text.AppendLine($"{Number(search)} {indent}Search: {search.Text}");
                    return;
                case Entry entry:
                    text.AppendLine($"{Number(entry)} {indent}Entry: {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)}{(string.IsNullOrEmpty(entry.Text) && entry.Placeholder != null ? "  (" + entry.Placeholder + ")" : "")}");
                    return;
                case Editor editor:
                    text.AppendLine($"{Number(editor)} {indent}Editor: {editor.Text}");
                    return;
                case Picker picker:
                    var items = picker.Items.Count > 0 ? picker.Items.ToList() : (picker.ItemsSource?.Cast<object>().Select(i => picker.ItemDisplayBinding == null ? i?.ToString() : Display(i, picker.ItemDisplayBinding)).ToList() ?? new List<string>());
                    text.AppendLine($"{Number(picker)} {indent}Picker{(picker.Title != null ? " " + picker.Title : "")}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "-")}  [{string.Join(" | ", items)}]");
                    return;
                case Switch sw:
                    text.AppendLine($"{Number(sw)} {indent}Switch: {(sw.IsToggled ? "on" : "off")}");
                    return;
                case DatePicker date:
                    // Dates always show as dd.MM.yyyy and times as hh:mm here; the Format property
                    // of DatePicker and TimePicker, which a device honours, is ignored.
                    text.AppendLine($"{Number(date)} {indent}Date: {date.Date:dd.MM.yyyy}");
                    return;
                case TimePicker time:
                    text.AppendLine($"{Number(time)} {indent}Time: {time.Time:hh\\:mm}");
                    return;
                case Slider slider:
                    text.AppendLine($"{Number(slider)} {indent}Slider: {slider.Value:0}");
                    return;
                // Only Text is read, so a label that has FormattedText spans and no Text prints
                // nothing here, though a device draws the spans.
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text))
                        text.AppendLine(label.GestureRecognizers.Count > 0 ? $"{Number(label)} {indent}{label.Text}" : $"    {indent}{label.Text}");
                    return;
                case Image image:
                    if (image.Source != null)
                        text.AppendLine($"    {indent}[image]");
                    return;
                case ScrollView scroll:
                    Write(scroll.Content, text, indent);
                    return;
                case ContentView view:
                    Write(view.Content, text, indent);
                    return;
                case Layout<View> layout:
                    foreach (var child in Ordered(layout))
                        Write(child, text, indent);
                    return;
            }
        }

        static IEnumerable<View> Ordered(Layout<View> layout)
        {
            return layout is Grid ? layout.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn) : (IEnumerable<View>)layout.Children;
        }

        static string Display(object item, BindingBase binding)
        {
            var probe = new Label { BindingContext = item };
            probe.SetBinding(Label.TextProperty, binding);
            return probe.Text;
        }

        void WriteList(Xamarin.Forms.ListView list, StringBuilder text, string indent)
        {
            var items = ItemsOf(list);
            // Every row counts as 48 pixels tall; the list's RowHeight and HasUnevenRows, which
            // size rows on a device, are never read.
            int top = Math.Max(0, Math.Min(ViewOf(list).Top, items.Count - RowsInView)), end = Math.Min(items.Count, top + RowsInView);
            if (list.IsRefreshing)
                text.AppendLine($"    {indent}(loading)");
            if (top > 0)
                text.AppendLine($"    {indent}({top} rows above)");
            for (int i = top; i < end; i++)
            {
                var cell = list.TemplatedItems[i];
                var number = Number(new Row(list, i, cell));
                var row = new StringBuilder();
                CellText(cell, row);
                text.AppendLine($"{number} {indent}- {row.ToString().Trim()}");
            }
            if (end < items.Count)
                text.AppendLine($"    {indent}({items.Count - end} rows below)");
        }

        void CellText(Cell cell, StringBuilder row)
        {
            switch (cell)
            {
                case TextCell textCell:
                    row.Append(textCell.Text).Append(' ').Append(textCell.Detail);
                    break;
                case ViewCell viewCell:
                    Inline(viewCell.View, row);
                    break;
            }
        }

        void Inline(Element element, StringBuilder row)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Button button:
                    row.Append($"  {Number(button).Trim()} ({(string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text)}){(button.IsEnabled ? "" : " (disabled)")}");
                    break;
                case Label label when !string.IsNullOrWhiteSpace(label.Text):
                    row.Append(' ').Append(label.Text);
                    break;
                case Switch sw:
                    row.Append(sw.IsToggled ? " [x]" : " [ ]");
                    break;
                case ContentView view:
                    Inline(view.Content, row);
                    break;
                case Layout<View> layout:
                    foreach (var child in Ordered(layout))
                        Inline(child, row);
                    break;
            }
        }

        class Row
        {
            public readonly Xamarin.Forms.ListView List;
            public readonly int Index;
            public readonly Cell Cell;
            public Row(Xamarin.Forms.ListView list, int index, Cell cell) { List = list; Index = index; Cell = cell; }
        }

        /// <summary>Carries out one typed command; the answer says what went wrong, if anything.</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            object target = null;
            if (parts.Length > 1 && int.TryParse(parts[1], out int n))
            {
                if (n < 1 || n > _targets.Count)
                    return $"no part {n}";
                target = _targets[n - 1];
            }
            switch (parts[0])
            {
                case "tap":
                    return target == null ? "tap N" : Tap(target);
                case "set":
                    return target == null || parts.Length < 3 && !(target is Entry || target is Editor || target is SearchBar) ? "set N VALUE" : Set(target, parts.Length > 2 ? parts[2] : "");
                case "swipe":
                    return target is Row swiped && parts.Length > 2 ? Swipe(swiped, parts[2]) : "swipe N left|right";
                case "hold":
                    return target is Row held ? Hold(held) : "hold N";
                case "scroll":
                    if (!(target is Row scrolled) || parts.Length < 3 || parts[2] != "top" && parts[2] != "end")
                        return "scroll N top|end";
                    ViewOf(scrolled.List).Top = parts[2] == "top" ? 0 : int.MaxValue / 2;
                    Announce(scrolled.List);
                    return null;
                case "back":
                    Back();
                    return null;
                case "menu":
                    if (Application.Current.MainPage is MasterDetailPage md)
                        md.IsPresented = true;
                    else
                        return "no menu here";
                    return null;
                default:
                    return "commands: tap N, set N VALUE, swipe N left|right, hold N, scroll N top|end, back, menu, quit";
            }
        }

        static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        static string Tap(object target)
        {
            switch (target)
            {
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    return null;
                case MR.Gestures.Button gesture:
                    if (!gesture.IsEnabled)
                        return "disabled";
                    gesture.RaiseTapped();
                    ((IButtonController)gesture).SendClicked();
                    return null;
                // Only Clicked and the button's Command fire here; Pressed and Released, which a
                // device raises around the touch, never do.
                case Button button:
                    if (!button.IsEnabled)
                        return "disabled";
                    ((IButtonController)button).SendClicked();
                    return null;
                case Switch sw:
                    sw.IsToggled = !sw.IsToggled;
                    return null;
                case Row row:
                    row.List.NotifyRowTapped(row.Index, row.Cell);
                    (row.Cell as MR.Gestures.ViewCell)?.RaiseTapped();
                    foreach (var tap in Recognizers<TapGestureRecognizer>(row.Cell))
                        Run(tap.Command, tap.CommandParameter);
                    return null;
                case View view:
                    // Only each recognizer's Command runs; its Tapped event is not raised and
                    // NumberOfTapsRequired is not checked, unlike a tap on a device.
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        Run(tap.Command, tap.CommandParameter);
                    return null;
            }
            return "nothing to tap";
        }

        static IEnumerable<T> Recognizers<T>(Cell cell) where T : class, IGestureRecognizer
        {
            var view = (cell as ViewCell)?.View;
            var stack = new Stack<Element>();
            if (view != null)
                stack.Push(view);
            while (stack.Count > 0)
            {
                var element = stack.Pop();
                if (element is View v)
                    foreach (var recognizer in v.GestureRecognizers.OfType<T>())
                        yield return recognizer;
                if (element is Layout<View> layout)
                    foreach (var child in layout.Children)
                        stack.Push(child);
            }
        }

        static string Swipe(Row row, string way)
        {
            var direction = way == "left" ? MR.Gestures.Direction.Left : way == "right" ? MR.Gestures.Direction.Right : MR.Gestures.Direction.NotClear;
            if (direction == MR.Gestures.Direction.NotClear)
                return "swipe N left|right";
            (row.Cell as MR.Gestures.ViewCell)?.RaiseSwiped(direction);
            var forms = direction == MR.Gestures.Direction.Left ? SwipeDirection.Left : SwipeDirection.Right;
            // As with taps, only the recognizer's Command runs; its Swiped event is never raised
            // in this stub.
            foreach (var swipe in Recognizers<SwipeGestureRecognizer>(row.Cell).Where(s => s.Direction.HasFlag(forms)))
                Run(swipe.Command, swipe.CommandParameter);
            return null;
        }

        static string Hold(Row row)
        {
            (row.Cell as MR.Gestures.ViewCell)?.RaiseLongPressing();
            return null;
        }

        static string Set(object target, string value)
        {
            switch (target)
            {
                // Completed fires on every set, as if return had been pressed. Focused and
                // Unfocused never fire, and neither does an Editor's Completed, which a device
                // raises when focus leaves it.
                case Entry entry:
                    entry.Text = value;
                    ((IEntryController)entry).SendCompleted();
                    return null;
                case Editor editor:
                    editor.Text = value;
                    return null;
                case SearchBar search:
                    search.Text = value;
                    return null;
                case Switch sw:
                    sw.IsToggled = value == "on" || value == "true" || value == "1";
                    return null;
                case Slider slider:
                    slider.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    return null;
                case DatePicker date:
                    if (!DateTime.TryParseExact(value, new[] { "dd.MM.yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                        return "date as dd.MM.yyyy";
                    date.Date = day;
                    return null;
                case TimePicker time:
                    if (!TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out var span))
                        return "time as HH:mm";
                    time.Time = span;
                    return null;
                case Picker picker:
                    var count = picker.Items.Count > 0 ? picker.Items.Count : picker.ItemsSource?.Count ?? 0;
                    if (int.TryParse(value, out int index) && index >= 1 && index <= count)
                    {
                        picker.SelectedIndex = index - 1;
                        return null;
                    }
                    var match = picker.Items.IndexOf(value);
                    if (match < 0)
                        return $"choose 1 to {count}";
                    picker.SelectedIndex = match;
                    return null;
            }
            return "nothing to set";
        }

        /// <summary>
        /// Page.SendBackButtonPressed is never called, unlike the Android back key. So
        /// OnBackButtonPressed overrides are skipped, including a MasterDetailPage closing its
        /// presented menu first.
        /// </summary>
        static void Back()
        {
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
            {
                main.Navigation.PopModalAsync();
                return;
            }
            var nav = main is MasterDetailPage md ? md.Detail as NavigationPage : main as NavigationPage;
            if (nav != null && nav.Navigation.NavigationStack.Count > 1)
                nav.PopAsync();
        }
    }
}
