/*
 * Exposes a logo image that loads itself on first use. The first read of Image finds it null,
 * starts an asynchronous fetch of the logo bytes and returns null at once. When the fetch ends,
 * the setter stores either a stream-backed image or the "placeholder" file image and raises a
 * change, so bindings then show it.
 */
using System;
using FreshMvvm;
using Xamarin.Forms;
using System.IO;
using ZenreRex.Core.SQL;
using ZenreRex.Core.PageModels.Base;

namespace ZenreRex.Core.PageModels.Start
{
    public class WelcomePageModel : MasterDetailBasePageModel
    {
        public ImageSource Image
        {
            get
            {
                // _image stays null until the fetch completes, so every read before then starts
                // another fetch.
                if (_image == null)
                    InitializeImage();
                return _image;
            }
            set
            {
                if (object.Equals(_image, value))
                    return;
                _image = value;
                RaisePropertyChanged("Image");
            }
        }
        private ImageSource _image;

        private async void InitializeImage()
        {
            var bytes = await FreshIOC.Container.Resolve<IApiCheck>().GetAppLogo(true);

            // A null or empty byte array falls back to the placeholder image.
            if (bytes != null && bytes.Length != 0)
            {
                // Every load gets a new stream over the bytes, so a second load starts at the
                // beginning.
                this.Image = ImageSource.FromStream(() => { return new MemoryStream(bytes); });
            }
            else
            {
                this.Image = ImageSource.FromFile("placeholder");
            }
        }
    }
}
