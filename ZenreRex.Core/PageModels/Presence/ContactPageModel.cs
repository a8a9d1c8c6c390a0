/*
 * Shows one emergency contact: init data must be a ContactModel, whose name becomes the title; any
 * other init data leaves both null.
 */
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Base;

namespace ZenreRex.Core.PageModels.Presence
{
    /// <summary>
    /// An emergency contact of an employee.
    /// </summary>
    internal class ContactPageModel : NavigationBasePageModel
    {
        public ContactModel DataModel { get; private set; }

        public override void Init(object initData)
        {
            base.Init(initData);
            DataModel = initData as ContactModel;
            Title = DataModel?.Name;
        }
    }
}
