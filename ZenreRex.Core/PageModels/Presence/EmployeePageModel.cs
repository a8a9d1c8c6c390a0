/*
 * Shows one employee's presence details. When Init receives an int employee ID, it fills the page
 * from the API: the employee record with its status, photo, substitutes and contacts. It also
 * exposes commands to call, text or email the employee, add a contact, open the calendar and
 * toggle the favorite. Init starts three async void loaders without awaiting them, so they run
 * side by side and each sets its own bound property and visibility flag when its request returns.
 * The EmployeePresence setter re-raises CalendarIsVisible and several command properties because
 * they read the loaded employee. Every command getter builds a new Command on each read.
 */
using Access = NormeLin.ApiModel.Access;
using ZenreRex.Core.Models.Presence;
using ZenreRex.Core.PageModels.Calendar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.SQL;
using ZenreRex.Core.Extensions;
using MR.Gestures;

namespace ZenreRex.Core.PageModels.Presence
{
	class EmployeePageModel :NavigationBasePageModel
	{
		#region Properties

		private PresenceModel _EmployeePresence = new PresenceModel();
		public PresenceModel EmployeePresence
		{
			get { return _EmployeePresence; }
			set
			{
				// Assigning an instance that Equals the current one returns early, so no change
				// notifications fire.
				if (Equals(_EmployeePresence, value))
					return;

				_EmployeePresence = value;
				// CalendarIsVisible is computed from EmployeePresence.ID and has no field of its
				// own, so it must be announced here or the binding keeps its old value.
				RaisePropertyChanged(nameof(CalendarIsVisible));
				RaisePropertyChanged(nameof(SendBusinessEmail));
				RaisePropertyChanged(nameof(SendPrivateEmail));
				RaisePropertyChanged(nameof(AddContact));
				RaisePropertyChanged(nameof(EmployeePresence));
			}
		}

		/// <summary>
		/// The string converts implicitly to an ImageSource and is shown until LoadImage replaces
		/// it.
		/// </summary>
		private ImageSource _EmployeeImage = "placeholder";
		public ImageSource EmployeeImage
		{
			get { return _EmployeeImage; }
			set
			{
				if (Equals(_EmployeeImage, value))
					return;

				_EmployeeImage = value;
				RaisePropertyChanged(nameof(EmployeeImage));
			}
		}

		public ImageSource BubbleImage { get { return "iconbubble"; } }

		public ImageSource EmailImage { get { return "iconemail"; } }

		public ImageSource ContactImage { get { return "iconcontactadd"; } }

		public ImageSource CalendarImage { get { return "iconcalendar"; } }

		private bool _Favorite = false;
		public bool Favorite
		{
			get { return _Favorite; }
			set
			{
				if (_Favorite == value)
					return;

				_Favorite = value;
				// FavoriteImage is derived from Favorite, so both are raised together.
				RaisePropertyChanged(nameof(FavoriteImage));
				RaisePropertyChanged(nameof(Favorite));
			}
		}
		public ImageSource FavoriteImage
		{
			get { return Favorite ? "iconfav" : "iconnotfav"; }
		}

		private bool _BusinessIsVisible = false;
		public bool BusinessIsVisible
		{
			get { return _BusinessIsVisible; }
			set
			{
				if (_BusinessIsVisible == value)
					return;

				_BusinessIsVisible = value;
				RaisePropertyChanged(nameof(BusinessIsVisible));
			}
		}

		private bool _PrivateIsVisible = false;
		public bool PrivateIsVisible
		{
			get { return _PrivateIsVisible; }
			set
			{
				if (_PrivateIsVisible == value)
					return;

				_PrivateIsVisible = value;
				RaisePropertyChanged(nameof(PrivateIsVisible));
			}
		}

		private ObservableCollection<EmployeeDataModel> _SubstitutesList = new ObservableCollection<EmployeeDataModel>();
		public ObservableCollection<EmployeeDataModel> SubstitutesList
		{
			get { return _SubstitutesList; }
			set
			{
				if (Equals(_SubstitutesList, value))
					return;

				_SubstitutesList = value;
				RaisePropertyChanged(nameof(SubstitutesList));
			}
		}

		public ICommand SubstitutesListItemTapped
		{
			get
			{
				// Only Syncfusion ItemTappedEventArgs whose ItemData is an EmployeeDataModel lead
				// anywhere; any other parameter is ignored.
				return new Command<object>((s) =>
				{
					if (s == null) return;

					if ((s as Syncfusion.ListView.XForms.ItemTappedEventArgs)?.ItemData is EmployeeDataModel)
					{
						var item = (EmployeeDataModel)(s as Syncfusion.ListView.XForms.ItemTappedEventArgs)?.ItemData;

						// Only a positive ID navigates. The int is passed so the new page's Init
						// takes its `initData is int` branch and loads that employee. The push is
						// not awaited; errors go to ErrorHandling.ContinuationAction.
						if (item.EmployeeID > 0)
							CoreMethods.PushPageModel<EmployeePageModel>(item.EmployeeID, false).ContinueWith(ErrorHandling.ContinuationAction);
					}
				});
			}
		}

		private ObservableCollection<ContactModel> _ContactsList = new ObservableCollection<ContactModel>();
		public ObservableCollection<ContactModel> ContactsList
		{
			get { return _ContactsList; }
			set
			{
				if (Equals(_ContactsList, value))
					return;

				_ContactsList = value;
				RaisePropertyChanged(nameof(ContactsList));
			}
		}

		public ICommand ContactsListItemTapped
		{
			get
			{
				return new Command<object>((s) =>
				{
					if (s == null) return;

					if ((s as Syncfusion.ListView.XForms.ItemTappedEventArgs)?.ItemData is ContactModel)
					{
						var item = (ContactModel)(s as Syncfusion.ListView.XForms.ItemTappedEventArgs)?.ItemData;

						// Unlike substitutes, the contact page receives the whole ContactModel,
						// not just an ID.
						if (item.ContactID > 0)
							CoreMethods.PushPageModel<ContactPageModel>(item, false).ContinueWith(ErrorHandling.ContinuationAction);
					}
				});
			}
		}

		public bool CalendarIsVisible
		{
			get
			{
				// Visible when the user has either the Execute or the ListView right on the
				// PE_KALENDER key, and the shown employee is neither the current user nor ID 0.
				if (((DataType.IsAllowed(SimpleStorage.Access, new Access.AccessModel(NormeLin.Net.Security.Contract.Enums.MAPControlsKey.PE_KALENDER.ToString(), new Access.AccessFlag() { Execute = true })) ||
					 DataType.IsAllowed(SimpleStorage.Access, new Access.AccessModel(NormeLin.Net.Security.Contract.Enums.MAPControlsKey.PE_KALENDER.ToString(), new Access.AccessFlag() { ListView = true })))) &&
					EmployeePresence.ID != SimpleStorage.CurrentUser.EmployeeID && EmployeePresence.ID != 0)
					return true;

				return false;
			}
		}

		private bool _SubstitutesIsVisible = false;
		public bool SubstitutesIsVisible
		{
			get { return _SubstitutesIsVisible; }
			set
			{
				if (_SubstitutesIsVisible == value)
					return;

				_SubstitutesIsVisible = value;
				RaisePropertyChanged(nameof(SubstitutesIsVisible));
			}
		}

		private bool _ContactsIsVisible = false;
		public bool ContactsIsVisible
		{
			get { return _ContactsIsVisible; }
			set
			{
				if (_ContactsIsVisible == value)
					return;

				_ContactsIsVisible = value;
				RaisePropertyChanged(nameof(ContactsIsVisible));
			}
		}

		#endregion Properties

		#region Commands

		public ICommand ContextMenuBusinessPhone
		{
			get
			{
				// Both phone commands route the number through ShowContextMenu, which lets the
				// user choose between calling and texting.
				return new Command(async () => await ShowContextMenu(EmployeePresence.BusinessPhone));
			}
		}

		public ICommand ContextMenuBusinessMobile
		{
			get
			{
				return new Command(async () => await ShowContextMenu(EmployeePresence.BusinessMobile));
			}
		}

		public ICommand SendBusinessEmail
		{
			get
			{
				// The command parameter is ignored; the address is read from EmployeePresence when
				// the command runs.
				return new Command<object>((s) => this.SendMail(EmployeePresence.BusinessEmail));
			}
		}

		public ICommand ContextMenuPrivatePhone
		{
			get
			{
				return new Command(async () => await ShowContextMenu(EmployeePresence.PrivatePhone));
			}
		}

		public ICommand ContextMenuPrivateMobile
		{
			get
			{
				return new Command(async () => await ShowContextMenu(EmployeePresence.PrivateMobile));
			}
		}

		public ICommand SendPrivateEmail
		{
			get
			{
				return new Command<object>((s) => this.SendMail(EmployeePresence.PrivateEmail));
			}
		}

		public ICommand AddContact
		{
			get
			{
				return new Command(() => Function.AddContact(this, EmployeePresence.ID));
			}
		}

		public ICommand PushCalendar
		{
			get
			{
				return new Command(async () =>
				{
					// The stored calendar type picks which calendar page opens. Each page receives
					// the employee ID and the page Title. A type not listed does nothing.
					switch (SimpleStorage.CalenderType)
					{
						case CalendarType.List:
							await CoreMethods.PushPageModel<CalendarListPageModel>(new EmployeeDataModel(EmployeePresence.ID, Title), false).ContinueWith(ErrorHandling.ContinuationAction);
							break;
						case CalendarType.Default:
							await CoreMethods.PushPageModel<CalendarPageModel>(new EmployeeDataModel(EmployeePresence.ID, Title), false).ContinueWith(ErrorHandling.ContinuationAction);
							break;
						case CalendarType.Plan:
							await CoreMethods.PushPageModel<CalendarPlanPageModel>(new EmployeeDataModel(EmployeePresence.ID, Title), false).ContinueWith(ErrorHandling.ContinuationAction);
							break;
					}
				});
			}
		}

		public ICommand ToggleFavorite
		{
			get
			{
				return new Command(async () =>
				{
					// The HUD shows an empty message while the request runs; DisplayServerResponse
					// then reports the result.
					HUD.Display("");

					ApiResult apiResult;

					// The current Favorite state decides whether the employee is added to or
					// removed from favorites.
					if (Favorite == false)
						apiResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().AddFavorite(EmployeePresence.ID);
					else
						apiResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().RemoveFavorite(EmployeePresence.ID);

					HUD.DisplayServerResponse(apiResult, false);

					// State changes only on Ok, so a failed request leaves Favorite and the page
					// as they were.
					if (apiResult.StatusCode == ApiStatusCode.Ok)
					{
						Favorite = !Favorite;
						// Closes this page and hands the previous page model an EmployeeDataModel
						// carrying the ID, the "Favorit" text and the new favorite state.
						await CoreMethods.PopPageModel(new EmployeeDataModel(EmployeePresence.ID, "Favorit", Favorite), false);
					}
				});
			}
		}

		#endregion Commands

		#region Init

		public override void Init(object initData)
		{
			base.Init(initData);

			// Any initData other than an int leaves every property at its default. The loaders are
			// not awaited, so they can finish in any order and Init returns before any data
			// arrives.
			if (initData is int)
			{
				int employeeID = (int)initData;

				LoadData(employeeID);
				LoadSubstitutes(employeeID);
				LoadContacts(employeeID);
			}
		}

		/// <summary>
		/// A non-Ok response leaves the page as it was, with no title, image or sections.
		/// </summary>
		private async void LoadData(int employeeID)
		{
			var res = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetEmployee(employeeID);

			if (res.StatusCode == ApiStatusCode.Ok)
			{
				var employee = PresenceModel.FromEmployeeModel(res.Employee);

				// LoadImage is not awaited, so the photo can arrive before or after the rest of
				// the data.
				LoadImage(employeeID, employee.BildZeitpunkt, employee.IsFemale);

				// Without a first name the title is the last name alone.
				Title = (string.IsNullOrEmpty(employee.Firstname) ? "" : employee.Firstname.Substring(0, 1) + ". ") + employee.Lastname;

				Favorite = employee.IsFavorite;

				// The status request passes an empty string plus the employee ID. Only the first
				// returned entry is used, and null texts become "". If the call fails or the list
				// is empty, the status fields keep what FromEmployeeModel set.
				var employeeStatusResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetStatusList("", employeeID);

				if (employeeStatusResult.StatusCode == ApiStatusCode.Ok &&
					employeeStatusResult.StatusList?.Count() > 0)
				{
					var employeeStatusModel = employeeStatusResult.StatusList.FirstOrDefault();

					employee.StatusColor = PresenceModel.ColorFromStatusModel(employeeStatusModel);
					employee.Status = employeeStatusModel.MergeText ?? "";
					employee.Hint = employeeStatusModel.Hint ?? "";
				}

				// A section shows when at least one of its three fields is non-empty. For example,
				// only a business mobile number still shows the business section.
				BusinessIsVisible = !string.IsNullOrEmpty(employee.BusinessPhone) ||
									!string.IsNullOrEmpty(employee.BusinessMobile) ||
									!string.IsNullOrEmpty(employee.BusinessEmail);
				PrivateIsVisible = !string.IsNullOrEmpty(employee.PrivatePhone) ||
								   !string.IsNullOrEmpty(employee.PrivateMobile) ||
								   !string.IsNullOrEmpty(employee.PrivateEmail);

				// Assigned last so the bindings see the finished model, status included, and the
				// dependent properties are raised once.
				EmployeePresence = employee;
			}
		}

		private async Task LoadImage(int employeeID, DateTime? bildZeitpunkt, bool isFemale)
		{
			byte[] image = new byte[] { };

			try
			{
				// A missing picture timestamp is sent as the default DateTime. The stream factory
				// wraps the same byte array in a new MemoryStream each time the image source is
				// read.
				image = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetUserImage(employeeID, bildZeitpunkt ?? new DateTime());
				if ((image?.Length ?? 0) > 0)
					EmployeeImage = ImageSource.FromStream(() => { return new MemoryStream(image); });
				else
					EmployeeImage = isFemale ? "businesswoman" : "businessman";

			}
			catch (Exception)
			{
				// Any exception shows the "businesswoman" image, whatever isFemale is.
				EmployeeImage = "businesswoman";
			}
		}

		private async void LoadSubstitutes(int employeeID)
		{
			var substituteItems = new ObservableCollection<EmployeeDataModel>();

			// Setting the list to null raises a change, so the previous employee's substitutes
			// disappear while the request runs.
			SubstitutesList = null;

			// The API version selects both the endpoint and the mapping. Below V2, GetSubstitutes
			// results go through FromEmployeeModel; from V2 on, GetSubstitutions results go
			// through FromSubstituteModel.
			if (SimpleStorage.CurrentApi < SUPPORTED_API.V2)
			{
				var substitutesResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetSubstitutes(employeeID);
				if (substitutesResult.StatusCode == ApiStatusCode.Ok)
				{
					foreach (var substitute in substitutesResult.SubstitutesList)
						substituteItems.Add(EmployeeDataModel.FromEmployeeModel(substitute));
				}
			}
			else
			{
				var substitutesResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetSubstitutions(employeeID);
				if (substitutesResult.StatusCode == ApiStatusCode.Ok)
				{
					foreach (var substitute in substitutesResult.SubstitutesList)
						substituteItems.Add(EmployeeDataModel.FromSubstituteModel(substitute));
				}
			}

			// On a failed request the list is empty rather than null, and the section is hidden
			// because the count is 0.
			SubstitutesList = substituteItems;
			SubstitutesIsVisible = substituteItems?.Count > 0;
		}

		private async void LoadContacts(int employeeID)
		{
			// Cleared first for the same reason as the substitutes. On a failed request it stays
			// null, and `null?.Count > 0` is false, so the section stays hidden.
			ContactsList = null;

			var contactsResult = await FreshMvvm.FreshIOC.Container.Resolve<IApi>().GetContacts(employeeID, NormeLin.Net.Common.Contract.Enums.FeldKontakt.MA_EXTERN);
			if (contactsResult.StatusCode == ApiStatusCode.Ok)
				ContactsList = new ObservableCollection<ContactModel>(contactsResult.Contacts);

			ContactsIsVisible = ContactsList?.Count > 0;
		}

		#endregion Init

		private async Task ShowContextMenu(string number)
		{
			// The sheet title is the ACTION resource, a colon, a space and the number. For
			// "Action" and 0123 it reads "Action: 0123". No destructive button is offered.
			string action = await CoreMethods.DisplayActionSheet($"{AppResources.ACTION}:{ " " + number }",
																AppResources.CANCEL,
																null,
																AppResources.CALL,
																AppResources.SMS_SEND);

			// The chosen button is matched by its resource text. Cancel or dismissing the sheet
			// matches neither branch, so nothing happens.
			if (action == AppResources.CALL)
				this.DialPhoneNumber(number);
			else if (action == AppResources.SMS_SEND)
				this.SendSms(number);
		}
	}
}
