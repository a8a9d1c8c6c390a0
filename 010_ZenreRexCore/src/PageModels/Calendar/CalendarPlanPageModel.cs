using ZenreRex.Core.PageModels.Base;

namespace ZenreRex.Core.PageModels.Calendar
{
    /// <summary>
    /// The plan calendar of an employee.
    /// </summary>
    internal class CalendarPlanPageModel : MasterDetailBasePageModel
    {
    }
}
