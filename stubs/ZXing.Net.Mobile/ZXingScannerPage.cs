// Stand-in for ZXing.Net.Mobile.Forms, which no package registry serves: the camera scanner page.
// What the camera would see is typed into the page's entry; its button (or Scan) hands the text
// on as a QR code result (ZXing.Net).
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingDefaultOverlay : Grid
    {
        public string TopText { get; set; }
    }

    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(object options = null, View customOverlay = null)
        {
            var seen = new Entry();
            var scan = new Button { Text = "Scan" };
            scan.Clicked += (s, e) => Scan(seen.Text ?? "");
            Content = new StackLayout { Children = { customOverlay ?? new Grid(), seen, scan } };
            if (customOverlay is ZXingDefaultOverlay overlay)
                Title = overlay.TopText;
        }

        public bool IsScanning { get; set; } = true;

        /// <summary>What the camera sees: a QR code holding the given text.</summary>
        public void Scan(string text)
        {
            if (IsScanning)
                OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
