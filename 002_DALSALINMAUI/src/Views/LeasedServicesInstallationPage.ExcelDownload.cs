using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.ViewModels;
 
namespace DALSALIN.MAUI.Views;
 
public partial class LeasedServicesInstallationPage : BaseContentPage
{
    public LeasedServicesInstallationPage(LeasedServicesInstallationViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
#if IOS
		MainGrid.RowDefinitions[1].Height = new GridLength(50);

#endif
        if (this.BindingContext is LeasedServicesInstallationViewModel)
        {
            LeasedServicesInstallationViewModel vm = this.BindingContext as LeasedServicesInstallationViewModel;
            vm.SelectedStatusFilter = vm.Statuses.FirstOrDefault(s => s.Id == vm.S_Installed);
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                InActiveFilterLabel.Text = vm.Statuses[2].Name;
                ActiveFilterLabel.Text = vm.Statuses[0].Name;
                InstallFilterLabel.Text = vm.Statuses[1].Name;
            }
            vm.OnDownloadFileAsync += DownloadExcelFile;
        }
    }
    public async void DownloadExcelFile(string meassage, byte[] data, string fileName)
    {
        if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
        {
            if (data != null)
            {
                await DownloadFile(fileName, data);
            }
        }
        else if (data != null)
        {
            await SaveAndViewAsync(fileName, "application/excel", new MemoryStream(data));
        }

    }
#if ANDROID

	public async Task<string> SaveAndViewAsync(string fileName, String contentType, MemoryStream stream)
	{
		string saveDirectory=FileSystem.Current.CacheDirectory +"/SavedFiles/";
		if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
		{
			saveDirectory = Path.Combine(Directory.GetCurrentDirectory(), "Reports");
		}
		IPermissionsService _permissionsService = MauiProgram.Services.GetService<IPermissionsService>();
		var readstatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
		var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
		if (readstatus == PermissionStatus.Disabled || readstatus == PermissionStatus.Unknown)
		{
			readstatus = await Permissions.RequestAsync<Permissions.StorageRead>();
		}
		if (status == PermissionStatus.Disabled || status == PermissionStatus.Unknown)
		{
			status = await Permissions.RequestAsync<Permissions.StorageWrite>();
		}


		fileName = Path.GetFileName(fileName).Replace("#", "").Replace("%", "");
		if (!Directory.Exists(saveDirectory))
		{


			await _permissionsService.CreateStorageDirectory(MauiProgram.Services, saveDirectory);
			if (!Directory.Exists(saveDirectory))
			{
				Directory.CreateDirectory(saveDirectory);
			}
			if (!Directory.Exists(Path.GetDirectoryName(saveDirectory)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(saveDirectory));
			}

		}
		else
		{
			await _permissionsService.CreateStorageDirectory(MauiProgram.Services, saveDirectory);
		}


		if (FileSystem.Current.CacheDirectory != Path.GetDirectoryName(FileSystem.Current.CacheDirectory))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(saveDirectory));
		}

		string filename = Path.Combine(Path.GetDirectoryName(saveDirectory) + "//", fileName);
		FileStream fileStream = File.Open(filename, FileMode.Create, FileAccess.ReadWrite);
		stream.WriteTo(fileStream);
		fileStream.Close();
		await _permissionsService.SaveFileInDownloads(Path.Combine(Path.GetDirectoryName(saveDirectory) + "//", fileName), fileName);
		return filename;
	}
#endif
}
