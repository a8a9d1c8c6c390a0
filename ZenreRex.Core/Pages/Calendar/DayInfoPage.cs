/*
 * Builds the day page from three heading-and-list pairs for calendar entries, booked times and
 * planned times, added to FormLayout in that fixed order. Each heading and its list bind IsVisible
 * to the same page-model flag. The lists resolve their own binding paths against whatever context
 * reaches them.
 */
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;

namespace ZenreRex.Core.Pages.Calendar
{
    /// <summary>
    /// Day overview stacking calendar, booked and planned sections; each heading and its list share
    /// one visibility flag so a hidden section leaves no orphan title.
    /// </summary>
    internal class DayInfoPage : NavigationBasePage
    {
        public DayInfoPage()
        {
            
            var lblCalendarInfo = Form.Label(AppResources.CALENDARINFO, 17, FontAttributes.Bold);
            lblCalendarInfo.HorizontalOptions = LayoutOptions.Center;
            // The flag path is looked up by name, so a misspelt or missing property leaves both
            // elements at their default IsVisible of true.
            lblCalendarInfo.SetBinding(IsVisibleProperty, new Binding("ShowCalendar"));
            var calendarList = new CalendarInfoList();
            calendarList.SetBinding(IsVisibleProperty, new Binding("ShowCalendar"));

            var lblZeiten = Form.Label(AppResources.TIMES, 17, FontAttributes.Bold);
            lblZeiten.HorizontalOptions = LayoutOptions.Center;
            lblZeiten.SetBinding(IsVisibleProperty, new Binding("ShowZeiten"));
            // DayInfoList casts its BindingContext to DayInfoPageModel when building cells, so the
            // context that reaches it must be of that type.
            var zeitenList = new DayInfoList();
            zeitenList.SetBinding(IsVisibleProperty, new Binding("ShowZeiten"));

            var lblPlanedZeiten = Form.Label(AppResources.PLANNED_TIMES, 17, FontAttributes.Bold);
            lblPlanedZeiten.HorizontalOptions = LayoutOptions.Center;
            lblPlanedZeiten.SetBinding(IsVisibleProperty, new Binding("ShowPlan"));
            var planList = new PlanInfoList();
            planList.SetBinding(IsVisibleProperty, new Binding("ShowPlan"));

            // Zero padding lets the three lists run edge to edge.
            FormLayout.Padding = new Thickness(0, 0, 0, 0); ;
            // Children stack in the order added, so each heading must be added directly before its
            // list to stay above it.
            FormLayout.Children.Add(lblCalendarInfo);
            FormLayout.Children.Add(calendarList);
            FormLayout.Children.Add(lblZeiten);
            FormLayout.Children.Add(zeitenList);
            FormLayout.Children.Add(lblPlanedZeiten);
            FormLayout.Children.Add(planList);
            
        }
    }
}
