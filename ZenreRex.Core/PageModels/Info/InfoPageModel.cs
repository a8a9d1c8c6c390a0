/*
 * Menu of legal content with three commands, each of which pushes the terms-of-use, data-privacy
 * or imprint page without init data. Each push task is handed to ErrorHandling.ContinuationAction
 * and is not awaited, so the command returns before navigation finishes.
 */
using System.Windows.Input;
using ZenreRex.Core.PageModels.Base;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Info
{
    /// <summary>
    /// A page model which shows an overview of various legal relevant content.
    /// </summary>
    class InfoPageModel : MasterDetailBasePageModel
    {
        public ICommand DoNutzungsbedingungen
        {
            get
            {
                return new Command(() =>
                {
                    CoreMethods.PushPageModel<NutzungPageModel>().ContinueWith(ErrorHandling.ContinuationAction);
                });
            }
        }

        public ICommand DoDatenschutz
        {
            get
            {
                return new Command(() =>
                {
                    // DatenschutzPageModel starts its PDF download in Init, so this push also
                    // starts a network request.
                    CoreMethods.PushPageModel<DatenschutzPageModel>().ContinueWith(ErrorHandling.ContinuationAction);

                });
            }
        }

        public ICommand DoImpressum
        {
            get
            {
                return new Command(() =>
                {
                    CoreMethods.PushPageModel<ImpressumPageModel>().ContinueWith(ErrorHandling.ContinuationAction);
                });
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
        }
    }
}
