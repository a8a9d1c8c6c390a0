/*
 * Builds a workflow-item page where the user attaches a photo, from the camera or the gallery, and
 * sends it with one of the item's commands. Init adds the item's labels, an image bound to
 * ImageSource, take and pick buttons, and one disabled button per command. Either photo command
 * shows the photo, copies its bytes into a FileLoad held in File and enables every command button.
 * A command click posts File under the last user-data key, together with the clicked button's key.
 * On an Ok result it pops the page with "Reload".
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FreshMvvm;

using NormeLin.ApiModel.Workflow;
using NormeLin.Net.Common.Contract.DataClasses;

using ZenreRex.Core.SQL;
using ZenreRex.Core.Pages;
using ZenreRex.Core.Pages.Workflow.Item;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    internal class WFItemNotificationOfIllnessPageModel : WFItemBasePageModel
    {
        /// <summary>
        /// The last command button built in Init; all of them are kept in _commandButtons and
        /// enabled once a photo is attached.
        /// </summary>
        private CustomButton _BtnSend;
        private readonly System.Collections.Generic.List<CustomButton> _commandButtons = new System.Collections.Generic.List<CustomButton>();

        #region Properties

        /// <summary>
        /// Init overwrites this on each UserData entry, so it holds the key of the last entry, and
        /// that key is the one the photo is sent under.
        /// </summary>
        private string ItemKey
        {
            get { return _ItemKey; }
            set
            {
                if (string.Equals(_ItemKey, value, StringComparison.Ordinal))
                    return;
                _ItemKey = value;
                RaisePropertyChanged("ItemKey");
            }
        }
        private string _ItemKey;

        public ImageSource ImageSource
        {
            get { return _ImageSource; }
            set
            {
                if (object.Equals(_ImageSource, value))
                    return;
                _ImageSource = value;
                RaisePropertyChanged("ImageSource");
            }
        }
        /// <summary>
        /// The "AU" file image shows until a photo is attached.
        /// </summary>
        private ImageSource _ImageSource = ImageSource.FromFile("AU");

        /// <summary>
        /// Stays null until a photo is taken or picked; CommandClick checks it before it posts
        /// anything.
        /// </summary>
        private FileLoad File
        {
            get { return _File; }
            set
            {
                if (object.Equals(_File, value))
                    return;
                _File = value;
                RaisePropertyChanged("File");
            }
        }
        private FileLoad _File;

        /// <summary>
        /// Each read of this property returns a new Command instance.
        /// </summary>
        public ICommand TakePhoto
        {
            get
            {
                return new Command(async () => {
                    // The media plugin is initialized before its camera flags are read.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported) {
                        await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, Resx.AppResources.ERROR_ACCESS_CAMERA, Resx.AppResources.OK);
                        return;
                    }

                    HUD.Display();

                    try
                    {
                        // The photo is scaled so its longer side is at most 2048 pixels, so a
                        // 4000x3000 shot comes back as 2048x1536.
                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions {
                            Directory = "NormeLin mobil",
                            Name = "AU",
                            MaxWidthHeight = 2048,
                            PhotoSize = PhotoSize.MaxWidthHeight
                        });

                        // A null result means no photo was taken; the HUD is hidden and File and
                        // the buttons stay as they were.
                        if (file == null)
                        {
                            HUD.Dismiss();
                            return;
                        }

                        // The factory calls GetStream on each load, so every load reads the photo
                        // from its start.
                        ImageSource = ImageSource.FromStream(() => {
                            return file.GetStream();
                        });

                        // The bytes are stored before the buttons are enabled, so a command can
                        // only be clicked once File holds data.
                        await CopyFileToByteArray(file);

                        _commandButtons.ForEach(b => b.IsEnabled = true);

                        HUD.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        // A denied permission or an unreadable photo ends the attempt with its message.
                        HUD.Dismiss();
                        await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, ex.Message, Resx.AppResources.OK);
                    }
                });
            }
        }

        /// <summary>
        /// Replaces File with a new FileLoad that holds the photo's path, a fixed JPEG content type
        /// and all of its bytes. There is no await inside, so the copy runs synchronously and the
        /// returned task is already complete.
        /// </summary>
        private async Task CopyFileToByteArray(MediaFile file) {
            var ms = new MemoryStream();
            File = new FileLoad();
            File.FileName = file.Path;
            File.ContentType = "image/jpeg";
            using (var stream = file.GetStream())
                stream.CopyTo(ms);
            // ToArray copies everything written to the memory stream, which is the whole photo.
            File.Data = ms.ToArray();
        }

        public ICommand PickPhoto
        {
            get
            {
                return new Command(async () => {
                    if (!CrossMedia.Current.IsPickPhotoSupported) {
                        await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, Resx.AppResources.ERROR_ACCESS_PICKPHOTO, Resx.AppResources.OK);
                        return;
                    }

                    HUD.Display();

                    try
                    {
                        var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions {
                            MaxWidthHeight = 2048,
                            PhotoSize = PhotoSize.MaxWidthHeight
                        });
                        // A null result means nothing was picked; the page is left unchanged.
                        if (file == null)
                        {
                            HUD.Dismiss();
                            return;
                        }

                        ImageSource = ImageSource.FromStream(() => {
                            return file.GetStream();
                        });

                        await CopyFileToByteArray(file);

                        _commandButtons.ForEach(b => b.IsEnabled = true);

                        HUD.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        HUD.Dismiss();
                        await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, ex.Message, Resx.AppResources.OK);
                    }
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is added to the page when DataModel is still null after base.Init.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (DataModel != null) { 

                // The expression "?.Count() > 0" is false both for null UserData and for an empty
                // list, so either case shows the "without further input" label.
                if (DataModel.UserData?.Count() > 0)
                {
                    foreach (var item in DataModel.UserData)
                    {
                        ItemKey = item.Key;

                        var label = ZenreRex.Core.Extensions.Form.Label(item.Label);
                        ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(label);
                    }
                }
                else
                {
                    var label = ZenreRex.Core.Extensions.Form.Label(Resx.AppResources.WITHOUT_FURTHER_INPUT);
                    ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(label);
                }

                // The image is a quarter of the screen height; on an 800-unit screen it is 200
                // high.
                var imgSourceBinding = new Image() {
                    Source = ImageSource.FromFile("AU"),
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = App.ScreenHeight / 4
                };
                // The binding makes the image follow ImageSource, so each new photo replaces the
                // initial "AU" image.
                imgSourceBinding.SetBinding(Image.SourceProperty, nameof(ImageSource));

                var BtnTake = ZenreRex.Core.Extensions.Form.Button(Resx.AppResources.TAKE);
                BtnTake.VerticalOptions = LayoutOptions.End;
                BtnTake.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(TakePhoto));

                var BtnPick = ZenreRex.Core.Extensions.Form.Button(Resx.AppResources.PICK);
                BtnPick.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(PickPhoto));

                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(imgSourceBinding);
                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(ZenreRex.Core.Extensions.Form.FormRow(BtnTake, BtnPick, StackOrientation.Horizontal));

                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(ZenreRex.Core.Extensions.Form.Spacer(20));

                // Every command button starts disabled and waits for a photo; all of them are
                // enabled later through _commandButtons.
                foreach (var cmd in DataModel.Commands)
                {
                    // Each pass overwrites _BtnSend, so it ends up pointing at the last command's
                    // button, while _commandButtons keeps all of them.
                    _BtnSend = ZenreRex.Core.Extensions.Form.Button(cmd.Label);
                    // ClassId carries the command key that CommandClick sends back.
                    _BtnSend.ClassId = cmd.Key;
                    ((Xamarin.Forms.Button)_BtnSend).TextColor = cmd.Color.FromHexApi();
                    ((Xamarin.Forms.Button)_BtnSend).Clicked += CommandClick;
                    _BtnSend.IsEnabled = false;
                    _commandButtons.Add(_BtnSend);

                    ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(_BtnSend);
                }
            }
        }

        /// <summary>
        /// Sends the attached photo with the clicked button's command key. Without a photo it only
        /// shows a warning, and an exception anywhere in the call is shown as an alert.
        /// </summary>
        public async void CommandClick(object sender, EventArgs e)
        {
            try
            {
                HUD.Display();

                var btn = (sender as Xamarin.Forms.Button);

                if (File != null)
                {
                    var data = new TaskExecuteModel();

                // Casting the FileLoad to a string uses its explicit conversion, and the result
                // becomes the value stored under ItemKey.
                data.TaskUserData = new System.Collections.Generic.List<TaskNewDataModel> { new TaskNewDataModel() {
                        Key = ItemKey,
                        Value = (string)File
                    } };

                data.CommandKey = btn.ClassId;

                    // The workflow ID and the item ID from DataModel identify which task the
                    // command runs on.
                    var result = await FreshIOC.Container.Resolve<IApi>().PostExcuteCommand(DataModel.WorkflowID, DataModel.ID, data);

                    HUD.DisplayServerResponse(result);

                    // Only an Ok status pops the page and passes "Reload" back. With any other
                    // status the page and its photo stay, so the user can try again.
                    if (result.StatusCode == ApiStatusCode.Ok)
                        await CoreMethods.PopPageModel("Reload", false, true);
                }
                else
                {
                    HUD.Dismiss();
                    await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, Resx.AppResources.NO_NOTIFICATION_OF_ILLNESS_AVAILABLE, Resx.AppResources.OK);
                }
            }
            catch (Exception ex)
            {
                HUD.Dismiss();
                await CoreMethods.DisplayAlert(Resx.AppResources.ATTENTION, ex.Message, Resx.AppResources.OK);
            }
        }

        #endregion
    }
}
