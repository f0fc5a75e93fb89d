using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Storage;
#if ANDROID
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;
#endif

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Utilities;

using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;
using System.Threading;

namespace DALSALIN.MAUI.Views
{
    public partial class PDFView : BaseContentPage
    {
        PDFViewModel pdfviewmodel;
        /// <summary>
        /// One token source for the page's lifetime, shared by the save dialog and both toasts. It
        /// is never cancelled here.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public PDFView() : this(null)
        {
        }

        public PDFView(DALSALIN.MAUI.Models.BillInfoMapper billInfo = null)
        {
            try
            {
                InitializeComponent();

                pdfviewmodel = (PDFViewModel)App.Locator.PDFViewModel;
                BindingContext = pdfviewmodel;
                pdfviewmodel.BillInfoMapperInstance = billInfo;
                // Starts on a blank page. The XAML binding to PdfFilePath later replaces this Uri
                // once the view model sets the path.
                this.customWebViewControl.Uri = HtmlPageHelper.GetBlankPageFilePath();

                var t = new TranslateExtension();
                t.Text = "ViewFullPDFBillString";
                // Insert views get a different title; a null billInfo falls through to the full
                // bill title.
                if (billInfo?.BillType == BillViewType.HistoryBillInsertView)
                {
                    t.Text = "ViewBillInsertString";
                }

                this.titleLbl.Text = t.ProvideValue(null).ToString();
            }
            catch (System.Exception _ex)
            {
                // Errors in construction are logged and swallowed, so the page can still open with
                // a partly set-up state.
                App.Telemetry.Error(_ex, GetType(), ".ctor");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // async void: an exception thrown here is not observed by the caller.
            await pdfviewmodel.OnAppearingAsync();
        }

        private async void DownloadPdfClicked(object sender, EventArgs e)
        {
            MemoryStream _stream = new MemoryStream();

#if ANDROID
            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
            {
                if (OperatingSystem.IsAndroidVersionAtLeast(33))
                {
                    var activity = Platform.CurrentActivity ?? throw new NullReferenceException("Current activity is null");

                    // Only checked on Android 33 and newer; older versions skip the request
                    // entirely.
                    if (ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(activity, new string[] { Manifest.Permission.ReadExternalStorage }, 1);
                    }
                }
            }
#endif

            // Reads the whole PDF into memory before saving. The permission request above does not
            // wait for the user's answer, so this read runs whether or not access was granted.
            var bytes = System.IO.File.ReadAllBytes(pdfviewmodel.PdfFilePath);
            _stream = new MemoryStream(bytes);

            var _fileName = Path.GetFileName(pdfviewmodel.PdfFilePath);
            // The file keeps the same name as the cached PDF. The user picks the destination in
            // the system save dialog.
            var _fileSaveResult = await FileSaver.Default.SaveAsync(_fileName, _stream, cancellationTokenSource.Token);

            if (_fileSaveResult.IsSuccessful)
            {
                await Toast.Make(Resx.AppResources.PdfSuccessMessage, ToastDuration.Short).Show(cancellationTokenSource.Token);
            }
            else
            {
                await Toast.Make(Resx.AppResources.PdfErrorMessage, ToastDuration.Short).Show(cancellationTokenSource.Token);
            }
        }
    }
}
