using System.ComponentModel;
using NormeLin.ApiModel.Access;

namespace ZenreRex.Core.Models.Workflow
{
    /// <summary>A role a substitute may take over, and whether it is chosen.</summary>
    public class Responsibility : INotifyPropertyChanged
    {
        bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public RoleModel Item { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
