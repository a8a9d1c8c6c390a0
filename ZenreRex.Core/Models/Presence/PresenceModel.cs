/*
 * Adapts an employee or a status record into one bindable row for the presence lists.
 * FromEmployeeModel copies the employee's data, and FromStatusModel maps a status record, adding
 * its text, hint and colour. Setting Favorit raises change events for itself and for the favourite
 * icon and text that depend on it.
 */
using System.ComponentModel;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Personal;
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Models.Presence
{
    /// <summary>
    /// An employee with the status, colour and favourite mark the presence lists show.
    /// </summary>
    public class PresenceModel : EmployeeModel, INotifyPropertyChanged
    {
        bool _favorit;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Favorit
        {
            get => _favorit;
            set
            {
                // There is no equality check, so every set raises all three events, even when the
                // value is unchanged.
                _favorit = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Favorit)));
                // GetFavoriteIcon and GetFavoriteText are computed from Favorit, so bindings to
                // them need these events to refresh.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GetFavoriteIcon)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GetFavoriteText)));
            }
        }

        /// <summary>
        /// A null icon name means no icon is shown for a row that isn't a favourite.
        /// </summary>
        public string GetFavoriteText => Favorit ? AppResources.FAVORITE_REMOVE : AppResources.FAVORITE_ADD;
        public string GetFavoriteIcon => Favorit ? "iconfavorite" : null;
        /// <summary>
        /// Name and FirstnameAndLastname give the same text. A null part is treated as empty, so a
        /// missing last name leaves a trailing space.
        /// </summary>
        public string Name => Firstname + " " + Lastname;
        public string FirstnameAndLastname => Firstname + " " + Lastname;
        public string LastnameAndFirstname => Lastname + ", " + Firstname;
        public string Status { get; set; }
        public Color StatusColor { get; set; }
        public string Hint { get; set; }

        public static PresenceModel FromEmployeeModel(EmployeeModel employee)
        {
            // Favorit is set from IsFavorite first. The reflection loop then copies every public
            // writable property of EmployeeModel, inherited ones included, so new properties carry
            // over without changes here. Reference values are shared, not cloned.
            var model = new PresenceModel { Favorit = employee.IsFavorite };
            foreach (var property in typeof(EmployeeModel).GetProperties())
                if (property.CanWrite)
                    property.SetValue(model, property.GetValue(employee));
            return model;
        }

        public static PresenceModel FromStatusModel(StatusModel status)
        {
            return new PresenceModel
            {
                ID = status.MitarbeiterID,
                Firstname = status.Firstname,
                Lastname = status.Lastname,
                IsFavorite = status.IsFavorite,
                Favorit = status.IsFavorite,
                Status = status.MergeText ?? "",
                Hint = status.Hint ?? "",
                StatusColor = ColorFromStatusModel(status)
            };
        }

        public static Color ColorFromStatusModel(StatusModel status)
        {
            // Color.Default applies only when status is null. Otherwise the colour is whatever
            // FromHexApi returns for BackgroundColor.
            return status?.BackgroundColor.FromHexApi() ?? Color.Default;
        }
    }
}
