// Stands in for CommunityToolkit.Maui's FileSaver: instead of the system save dialog it writes the file into a
// folder of the device's storage (Downloads under FileSystem.AppDataDirectory unless Folder names another).
namespace CommunityToolkit.Maui.Storage;

public record FileSaverResult(string FilePath, Exception Exception)
{
    public bool IsSuccessful => Exception is null;
}

public interface IFileSaver
{
    Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default);
}

public static class FileSaver
{
    public static IFileSaver Default { get; } = new FileSaverImplementation();
}

public class FileSaverImplementation : IFileSaver
{
    public string Folder { get; set; }

    public async Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default)
    {
        try
        {
            var folder = Folder ?? Path.Combine(FileSystem.Current.AppDataDirectory, "Downloads");
            Directory.CreateDirectory(folder);
            var filePath = Path.Combine(folder, Path.GetFileName(fileName));
            await using (var file = File.Create(filePath))
            {
                await stream.CopyToAsync(file, cancellationToken);
            }
            return new FileSaverResult(filePath, null);
        }
        catch (Exception ex)
        {
            return new FileSaverResult(null, ex);
        }
    }
}
