// Stand-in for ZXing.Net.Mobile.Forms (not served here): a scanner page whose camera is the host,
// which hands it the text of the QR code it reads. Result comes from the served ZXing.Net.
using Xamarin.Forms;

namespace ZXing.Mobile
{
    public delegate void ScanResultDelegate(Result result);
}

namespace ZXing.Net.Mobile.Forms
{
    using ZXing.Mobile;

    public class ZXingScannerPage : ContentPage
    {
        public ZXingScannerPage()
        {
            Title = "Scan";
            Content = new Label { Text = "Point the camera at a QR code" };
        }

        public bool IsScanning { get; set; } = true;

        public event ScanResultDelegate OnScanResult;

        /// <summary>
        /// The camera's part: a QR code holding text has been read.
        /// </summary>
        public void ReadCode(string text)
        {
            if (IsScanning)
                OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
