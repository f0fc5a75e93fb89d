/*
 * Loads a bill PDF when the page appears and exposes its local path through PdfFilePath.
 * OnAppearingAsync sets the busy flag, then DownloadAndDisplayPDFAsync checks the network and
 * branches on BillInfoMapperInstance.BillType. For None, it first fetches the most recent
 * statement into BillInfo. The view paths reuse a file already stored on the device under a
 * directory built from bill type and statement token, and otherwise download it through the
 * account service. Failures end either in an alert that keeps the page open or in an error dialog
 * whose OK action navigates back.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.ViewModels;

[IocRegisterService]
public class PDFViewModel : ExtendedViewModelBase
{
    private IAccountService accountService;
    private IAppManager appManager;
    private IHelper helper;
    private ICredentialsService credentialsService;
    /// <summary>
    /// Backing field for PdfFilePath; it is assigned only by DisplayPDF, after the file is
    /// confirmed to exist.
    /// </summary>
    private string _pdfPath;
    public PDFViewModel(
        
        IDalsalinNavigationService navigationService,
        IDialogService dialogService,
		IAccountService accountService,
        IAppManager appManager,
        IHelper helper,
        ICredentialsService credentialsService)
        : base(navigationService, dialogService)
    {
        try
        {
            this.navigationService = navigationService;
            this.accountService = accountService;
            this.appManager = appManager;
            this.helper = helper;
            this.credentialsService = credentialsService;
        }
        catch (Exception e)
        {
            App.Telemetry.Error(e, GetType(), ".ctor");
        }

    }

    public string PdfFilePath
    {
        set => SetProperty(ref _pdfPath, value);
        get => _pdfPath;

    }



    public override async Task OnAppearingAsync()
    {
        await base.OnAppearingAsync();
        // The download routine handles its own exceptions, so the busy flag normally gets cleared
        // afterwards.
        IsActivityInProgress = true;
        await DownloadAndDisplayPDFAsync();
        IsActivityInProgress = false;

    }

    public async Task<bool> DownloadViewBillPDF(string filePath)
    {
      
        // DateTime.Parse throws on unparseable StatementDate text; when called from
        // DownloadAndDisplayPDFAsync, that lands in its general catch and navigates back.
        return await accountService.DownloadViewBillPDF(filePath,BillInfoMapperInstance.AccountNumber, BillInfoMapperInstance.BillInfo.StatementToken, DateTime.Parse(BillInfoMapperInstance.BillInfo.StatementDate),DALSALIN.MAUI.Enums.DocumentType.AccountStatement);
    }



    public async Task<bool> DownloadBillInsertPDF(string filePath)
    {
        // Unlike the statement download, this one identifies the insert by account number and
        // statement date only, with no statement token.
        return await accountService.DownloadBillInsertPDF(filePath, BillInfoMapperInstance.AccountNumber, DateTime.Parse(BillInfoMapperInstance.BillInfo.StatementDate),true);
    }

    public async Task<bool> CheckForRecentAccountAndFillIfAvailable()
    {
        var recentStatementDeatils = await accountService.GetStatementDetailAsync(BillInfoMapperInstance.AccountNumber, true);
        // A statement counts as found only if the response, its detail and a non-default document
        // id are all present; otherwise false sends the caller to NavigateBack.
        if (recentStatementDeatils != null && recentStatementDeatils.statementDetail != null && recentStatementDeatils.statementDetail.statementDocumentId != default)
        {
            // The document id becomes the token, e.g. id 12345 gives StatementToken "12345"; the
            // dates become strings here and are parsed back later by DownloadViewBillPDF.
            var recentStatement = new Statement()
            {
                StatementToken = recentStatementDeatils.statementDetail.statementDocumentId.ToString(),
                StatementDate = Convert.ToString(recentStatementDeatils.statementDetail.statementDate),
                AmountDue = recentStatementDeatils.statementDetail.statementAmount,
                DueDate = Convert.ToString(recentStatementDeatils.statementDetail.statementDueDate),
            };
            // Replacing BillInfo is what lets HandleViewBill build its directory name and download
            // from this recent statement.
            BillInfoMapperInstance.BillInfo = recentStatement;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Declared async void, so callers continue at once; the back navigation runs only when the
    /// user dismisses the error dialog.
    /// </summary>
    public async void NavigateBack(string message)
    {
        await dialogService.ShowError(message, Constants.AlertTitle, AppResources.OKParameter, () => navigationService.GoBackAsync());
    }
    /// <summary>
    /// Must be set before the page appears; if it is null, the switch throws, and the general catch
    /// logs it and navigates back.
    /// </summary>
    public BillInfoMapper BillInfoMapperInstance { get; set; }

    // Method to handle PDF download and display
    private async Task DownloadAndDisplayPDFAsync()
    {
        try
        {
            // Offline users get an alert and stay on the page, and nothing is loaded.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert);
                return;
            }
           
            // A BillType matching none of these cases loads nothing and shows no message.
            switch (BillInfoMapperInstance.BillType)
            {
                case BillViewType.None:
                    if (await CheckForRecentAccountAndFillIfAvailable())
                        await HandleViewBill();
                    else
                        NavigateBack(AppResources.PDFNotFound);
                    break;
                case BillViewType.HistoryBillView:
                    await HandleViewBill();
                    break;
                case BillViewType.HistoryBillInsertView:
                    // The local directory is keyed by bill type and statement token, so a cached
                    // copy is reused instead of downloaded again.
                    var directoryToken = App.Locator.Helper.GenerateStatementTokenDirectoryName(BillInfoMapperInstance.BillType,BillInfoMapperInstance.BillInfo.StatementToken);
                    string pdfFilePath ;
                    if (App.Locator.Helper.IsStatmementExistsInLocal(directoryToken))
                    {
                        pdfFilePath = App.Locator.Helper.GetPDFFullPath(directoryToken);
                        await DisplayPDF(pdfFilePath);
                        break;
                    }
                    pdfFilePath = App.Locator.Helper.GetPDFFullPath(directoryToken);
                    if (await DownloadBillInsertPDF(pdfFilePath))
                    {
                        await DisplayPDF(pdfFilePath);
                    }
                    else
                    {
                        NavigateBack("We're sorry, something went wrong. Please try again.");
                    }
                    break;
            }
        }
        catch(ServiceAuthenticationException ex)
        {
            // Authentication failures only show an alert and leave the page open, while the other
            // failures below navigate back.
            await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (HttpRequestExceptionEx ex)
        {
            NavigateBack(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            // Only unexpected exceptions are logged to telemetry before navigating back.
            App.Telemetry.Error(ex,GetType(), nameof(DownloadAndDisplayPDFAsync));
            NavigateBack("We're sorry, something went wrong. Please try again.");
        }

    }
    private async Task HandleViewBill()
    {
        // Follows the same cache-then-download pattern as the insert case, but a failed download
        // shows an alert and keeps the page open.
        var directoryToken = App.Locator.Helper.GenerateStatementTokenDirectoryName(BillInfoMapperInstance.BillType, BillInfoMapperInstance.BillInfo.StatementToken);
        string pdfFilePath;
        if (App.Locator.Helper.IsStatmementExistsInLocal(directoryToken))
        {
            pdfFilePath =  App.Locator.Helper.GetPDFFullPath(directoryToken);
            await DisplayPDF(pdfFilePath);
            return;
        }
        pdfFilePath = App.Locator.Helper.GetPDFFullPath(directoryToken);
        if (await DownloadViewBillPDF(pdfFilePath))

        {
            await DisplayPDF(pdfFilePath);
        }
        else
        {
            await ShowAlertDialog("Bill not available yet.");
        }
    }
    // Helper method to display the PDF
    private async Task DisplayPDF(string path)
    {
        // Setting PdfFilePath through SetProperty notifies its observers; a missing file leaves
        // the previous path untouched and shows an alert.
        if (path != null && File.Exists(path))
        {
            PdfFilePath = path;
        }
        else
        {
            await ShowAlertDialog(AppResources.PDFNotFound, Constants.AlertTitle);
        }
    }
}
