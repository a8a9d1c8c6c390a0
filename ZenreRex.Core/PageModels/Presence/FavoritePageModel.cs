/*
 * Backs a list page of employee presence entries, which can be filtered, sorted and grouped, and
 * lets the user act on single entries. LoadStatusData fetches the raw status list from the API
 * into PresenceItems, then projects it into the bound StatusList of PresenceModel entries.
 * SearchBarText filters that raw list again, and the DataSource getter rebuilds grouping and
 * sorting from the sort key and direction in SimpleStorage. Taps and swipes open the employee
 * page, the calendar or an action sheet, and pages that return data patch single entries through
 * ReverseInit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FreshMvvm;
using NormeLin.ApiModel.Common;
using NormeLin.ApiModel.Access;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.Models.Presence;
using NormeLin.Net.Security.Contract.Enums;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Calendar;

namespace ZenreRex.Core.PageModels.Presence
{
	public class FavoritePageModel : MasterDetailBasePageModel
	{
		public FavoritePageModel() : base() { }

		#region FreshMVVM : public DataSource

		/// <summary>
		/// A single instance is kept, so the view stays bound to the same object while its
		/// descriptors are replaced on every read.
		/// </summary>
		DataSource _datasource = new DataSource();
		public DataSource DataSource
		{
			// Each read clears and rebuilds the descriptors from SimpleStorage, so reading this
			// property applies the current sort state. For example, SortParameter "Nachname" with
			// SortAscending false groups by the first letter of Lastname and sorts descending. Any
			// key other than the three known ones leaves the source with no grouping or sorting.
			get
			{
				_datasource.GroupDescriptors.Clear();
				_datasource.SortDescriptors.Clear();

				if ("Vorname".Equals(SimpleStorage.SortParameter))
				{
					_datasource.GroupDescriptors.Add(new GroupDescriptor()
					{
						PropertyName = "Firstname",
						KeySelector = (object status) => { return (status as PresenceModel).Firstname[0]; }
					});
					_datasource.SortDescriptors.Add(new SortDescriptor()
					{
						PropertyName = "Firstname",
						Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
					});
				}
				else if ("Nachname".Equals(SimpleStorage.SortParameter))
				{
					_datasource.GroupDescriptors.Add(new GroupDescriptor()
					{
						PropertyName = "Lastname",
						KeySelector = (object status) => { return (status as PresenceModel).Lastname[0]; }
					});
					_datasource.SortDescriptors.Add(new SortDescriptor()
					{
						PropertyName = "Lastname",
						Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
					});
				}
				else if ("Status".Equals(SimpleStorage.SortParameter))
				{
					_datasource.GroupDescriptors.Add(new GroupDescriptor()
					{
						PropertyName = "Status",
						KeySelector = (object status) => { return (status as PresenceModel).Status; }
					});
					_datasource.SortDescriptors.Add(new SortDescriptor()
					{
						PropertyName = "Status",
						Direction = SimpleStorage.SortAscending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending
					});
				}

				return _datasource;
			}
		}

		#endregion

		#region FreshMVVM : public PresenceItems
		/// <summary>
		/// Unfiltered API result, kept so that search can filter it again without another request.
		/// </summary>
		IEnumerable<StatusModel> _PresenceItems;
		public IEnumerable<StatusModel> PresenceItems
		{
			get
			{
				return _PresenceItems;
			}
			set
			{
				if (Object.Equals(_PresenceItems, value)) return;
				_PresenceItems = value;
				RaisePropertyChanged("PresenceItems");
			}
		}
		#endregion
		#region FreshMVVM : public StatusList
		ObservableCollection<PresenceModel> _StatusList;
		public ObservableCollection<PresenceModel> StatusList
		{
			get
			{
				return _StatusList;
			}
			set
			{
				if (Object.Equals(_StatusList, value)) return;
				_StatusList = value;
				RaisePropertyChanged("StatusList");
			}
		}
		#endregion

		#region FreshMVVM : public SearchBarText
		string _searchBarText = "";
		public string SearchBarText
		{
			get
			{
				return _searchBarText;
			}
			set
			{
				if (String.Equals(_searchBarText, value, StringComparison.Ordinal)) return;
				_searchBarText = value;
				RaisePropertyChanged("SearchBarText");

				// While PreventLoading is set, the text is stored and announced but the list is
				// not filtered.
				if (PreventLoading)
					return;

				// Matching is a case-insensitive substring test against first or last name. For
				// example, "mei" keeps an entry whose Lastname is "Meier". A new collection is
				// assigned rather than edited in place, so the setter raises the change
				// notification.
				if (value == "" || value.Length >= 1)
				{
						List<StatusModel> items = (PresenceItems ?? Enumerable.Empty<StatusModel>())
							.Where(entry => entry.Firstname.ToLower().Contains(value.ToLower()) || entry.Lastname.ToLower().Contains(value.ToLower()))
							.ToList();

						StatusList = new ObservableCollection<PresenceModel>(items.Select((StatusModel status) => { return PresenceModel.FromStatusModel(status); }));
				}
			}
		}
		#endregion

		#region FreshMVVM : public PreventLoading
		bool _PreventLoading;
		public bool PreventLoading
		{
			get
			{
				return _PreventLoading;
			}
			set
			{
				if (_PreventLoading == value) return;
				_PreventLoading = value;
				RaisePropertyChanged("PreventLoading");
			}
		}
		#endregion

		#region FreshMVVM : public SortButtonImage
		private ImageSource _sortButtonImage;
		public ImageSource SortButtonImage
		{
			get
			{
				return _sortButtonImage;
			}
			set
			{
				if (Object.Equals(_sortButtonImage, value)) return;
				_sortButtonImage = value;
				RaisePropertyChanged("SortButtonImage");
			}
		}
		#endregion
		#region FreshMVVM : public IsRefreshingProperty
		private bool _isRefreshingProperty = false;
		public bool IsRefreshingProperty
		{
			get
			{
				return _isRefreshingProperty;
			}
			set
			{
				if (_isRefreshingProperty == value) return;
				_isRefreshingProperty = value;
				RaisePropertyChanged("IsRefreshingProperty");
			}
		}
		#endregion


		#region FreshMVVM : public SortButton
		public ICommand SortButton
		{
			get
			{
				return new Command(() =>
				{
					ShowSortActions();

				});
			}
		}
		#endregion
		#region FreshMVVM : public RefreshCommand
		public ICommand RefreshCommand
		{
			get
			{
				return new Command(() =>
				{
					IsRefreshingProperty = true;
					LoadStatusData();
					IsRefreshingProperty = false;
				});
			}
		}
		#endregion
		#region FreshMVVM : public TapEmployeeCommand
		public ICommand TapEmployeeCommand
		{
			get
			{
				return new Command((s) =>
				{
					if (s == null || !(s is PresenceModel))
						return;

					PresenceModel info = (s as PresenceModel);

					CoreMethods.PushPageModel<EmployeePageModel>(info.ID, false, true).ContinueWith(ErrorHandling.ContinuationAction);
				});
			}
		}
		#endregion
		#region FreshMVVM : public SwipedLEmployeeCommand
		public ICommand SwipedLEmployeeCommand
		{
			get
			{
				return new Command(async (s) =>
				{
					if (s == null || !(s is PresenceModel))
						return;

					PresenceModel info = (s as PresenceModel);

					await ShowUserActions(info);
				});
			}
		}
		#endregion
		#region FreshMVVM : public SwipedREmployeeCommand
		public ICommand SwipedREmployeeCommand
		{
			get
			{
				return new Command(async (s) =>
				{
					if (s == null || !(s is PresenceModel))
						return;

					// The calendar opens only if the access list allows either Execute or ListView
					// on the mobile calendar control. Without either, the swipe does nothing.
					if (DataType.IsAllowed(SimpleStorage.Access, new AccessModel(MAPControlsKey.SCHIM_MOBIL_CALENDAR.ToString(), new AccessFlag { Execute = true }))
					 || DataType.IsAllowed(SimpleStorage.Access, new AccessModel(MAPControlsKey.SCHIM_MOBIL_CALENDAR.ToString(), new AccessFlag { ListView = true })))
					{
						PresenceModel info = (s as PresenceModel);
						await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(info.ID, info.Name), false, true).ContinueWith(ErrorHandling.ContinuationAction);
					}
				});
			}
		}
		#endregion


		/// <summary>
		/// The sort icon is set before loading, so it matches the stored direction from the first
		/// display.
		/// </summary>
		public override void Init(object initData)
		{
			base.Init(initData);
			PreventLoading = false;

			UpdateSortLabel();
			LoadStatusData();
		}

		/// <summary>
		/// Expects an EmployeeDataModel that names the changed employee, the property name and the
		/// new value, and applies it to the entry on screen without reloading.
		/// </summary>
		public override void ReverseInit(object returnedData)
		{
			base.ReverseInit(returnedData);

			EmployeeDataModel data = (returnedData as EmployeeDataModel);

			UpdatePresence(data.EmployeeID, data.Property, data.Value);
		}

		/// <summary>
		/// Only the first entry with the matching ID is changed. The property is found by exact
		/// name among the properties declared on the entry's own runtime type, so inherited
		/// properties are not matched. Any exception raised while setting the value is discarded,
		/// so a bad name or a value of the wrong type leaves the entry unchanged.
		/// </summary>
		private void UpdatePresence(int id, string property, object value)
		{
			IEnumerable<PresenceModel> entries = StatusList.Where(i => i.ID == id);

			if (entries.Any())
			{
				PresenceModel entry = entries.FirstOrDefault();
				try
				{
					foreach (PropertyInfo propertyInfo in entry.GetType().GetTypeInfo().DeclaredProperties)
					{
						if (propertyInfo != null && propertyInfo.Name == property)
						{
							propertyInfo.SetValue(entry, value);
						}
					}
				}
				catch (Exception)
				{ 
				
				}
			}
		}

		private void UpdateSortLabel()
		{
			// The string is converted implicitly to an ImageSource that names an image resource.
			SortButtonImage = SimpleStorage.SortAscending ? "iconascending" : "icondescending";
		}

		/// <summary>
		/// On an Ok status, both the raw list and the displayed list are replaced. The displayed
		/// list is built from every item, so any current search text is not applied to the new
		/// data. On any other status, the old data stays and only the server response is shown.
		/// </summary>
		public async void LoadStatusData()
		{
			HUD.Display("");
			ApiResultStatusList statusData = await FreshIOC.Container.Resolve<IApi>().GetStatusList("", 0, true);
			HUD.DisplayServerResponse(statusData);
			if (statusData.StatusCode == ApiStatusCode.Ok)
			{
				PresenceItems = statusData.StatusList;
				StatusList = new ObservableCollection<PresenceModel>(PresenceItems.Select((StatusModel status) => { return PresenceModel.FromStatusModel(status); }));
			}
		}

		private async Task ShowSortActions()
		{
			List<string> actions = new List<string>();
			actions.Add("Vorname");
			actions.Add("Nachname");
			actions.Add("Status");

			// Picking the current sort key flips the direction, while picking a different key
			// switches to it and starts ascending. For example, Vorname ascending becomes Vorname
			// descending if Vorname is picked again, or Status ascending if Status is picked.
			string result = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, actions.ToArray());
			if (result == "Vorname")
			{
				if ("Vorname".Equals(SimpleStorage.SortParameter))
					SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
				else
				{
					SimpleStorage.SortParameter = "Vorname";
					SimpleStorage.SortAscending = true;
				}
			}
			else if (result == "Nachname")
			{
				if ("Nachname".Equals(SimpleStorage.SortParameter))
					SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
				else
				{
					SimpleStorage.SortParameter = "Nachname";
					SimpleStorage.SortAscending = true;
				}
			}
			else if (result == "Status")
			{
				if ("Status".Equals(SimpleStorage.SortParameter))
					SimpleStorage.SortAscending = !SimpleStorage.SortAscending;
				else
				{
					SimpleStorage.SortParameter = "Status";
					SimpleStorage.SortAscending = true;
				}
			}

			// Reading DataSource rebuilds the descriptors from the updated storage before Refresh
			// reapplies them. This also runs after Cancel, when nothing has changed.
			DataSource.Refresh();
			UpdateSortLabel();
		}

		private async Task ShowUserActions(PresenceModel item)
		{
			// Actions are matched by their display text, so each label has to differ from the
			// others for the branches below to tell them apart.
			List<string> actions = new List<string>();
			actions.Add(AppResources.BUISNESS_CARD);
			if (DataType.IsAllowed(SimpleStorage.Access, new AccessModel(MAPControlsKey.SCHIM_MOBIL_CALENDAR.ToString(), new AccessFlag { Execute = true })) 
			 || DataType.IsAllowed(SimpleStorage.Access, new AccessModel(MAPControlsKey.SCHIM_MOBIL_CALENDAR.ToString(), new AccessFlag { ListView = true })))
				actions.Add(AppResources.CALENDAR);
			// The favorite label comes from the entry itself and is read again when the result is
			// compared.
			actions.Add(item.GetFavoriteText);
			actions.Add(AppResources.CONTACT_ADD);

			string result = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, actions.ToArray());
			if (result == AppResources.BUISNESS_CARD)
			{
				await CoreMethods.PushPageModel<EmployeePageModel>(item.ID, false, true).ContinueWith(ErrorHandling.ContinuationAction);
			}
			else if (result == AppResources.CALENDAR)
			{
				await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(item.ID, item.Name), false, true).ContinueWith(ErrorHandling.ContinuationAction);
			}
			else if (result == item.GetFavoriteText)
			{
				await ToggleFavorite(item);
			}
			else if (result == AppResources.CONTACT_ADD)
			{
				this.AddContact(item.ID);
			}
		}


		/// <summary>
		/// The call depends on the current flag: add if the entry is not a favorite, remove if it
		/// is. The local flag is flipped only on an Ok response, and the list is then reloaded from
		/// the server.
		/// </summary>
		private async Task ToggleFavorite(PresenceModel item)
		{
			ApiResult result;
			if (!item.Favorit)
			{
				result = await FreshIOC.Container.Resolve<IApi>().AddFavorite(item.ID);
			}
			else
			{
				result = await FreshIOC.Container.Resolve<IApi>().RemoveFavorite(item.ID);
			}

			HUD.DisplayServerResponse(result);

			if (result.StatusCode == ApiStatusCode.Ok)
			{
				item.Favorit = !item.Favorit;
				LoadStatusData();
			}
		}
	}
}
