using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NormeLin.ApiModel.Projects;
using Xamarin.Forms;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Projects
{
    /// <summary>
    /// A project booking with free choice of project, cost centre, cost unit and activity.
    /// </summary>
    class ProjectBookingAddPageModel : NavigationBasePageModel
    {
        public bool TimeSelection { get; set; }
        public bool CurrentTimeToggled { get; set; } = true;
        public DateTime Date { get; set; } = DateTime.Today;
        public TimeSpan Time { get; set; }
        public bool DateTimeVisible => !CurrentTimeToggled;
        public bool KtrInHierarchie { get; set; }
        public ObservableCollection<ProjectModel> ProjectList { get; set; }
        public ProjectModel SelectedProject { get; set; }
        public ObservableCollection<CostCenterModel> CostCenterList { get; set; }
        public CostCenterModel SelectedCostCenter { get; set; }
        public ObservableCollection<CostGenModel> CostGenList { get; set; }
        public CostGenModel SelectedCostGen { get; set; }
        public ObservableCollection<ActivityModel> ActivityList { get; set; }
        public ActivityModel SelectedActivity { get; set; }
        public bool IsMenge1 { get; set; }
        public string Menge1 { get; set; }
        public bool IsMenge2 { get; set; }
        public string Menge2 { get; set; }
        public bool IsMemo { get; set; }
        public string Memo { get; set; }

        public ICommand DoSave => new Command(() => { });
        public ICommand DoCancel => new Command(async () => await CoreMethods.PopPageModel());

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.PROJECT_RECORDING;
        }
    }
}
