/*
 * Gives the path of BlankPage.html in the documents folder, copying it there from the assembly's
 * embedded resource on the first call; later calls find the file and return at once. Any failure
 * is logged and returns null.
 */
using System;
using System.IO;
using System.Reflection;

namespace DALSALIN.MAUI.Utilities
{
    public static class HtmlPageHelper
    {
        public static string GetBlankPageFilePath()
        {
            try
            {
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "BlankPage.html");
                if (File.Exists(filePath))
                    return filePath;


                // A missing resource gives a null stream, and CreateNew throws if the file already
                // exists; both reach the catch.
                using (var stream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("DALSALIN.MAUI.Resx.BlankPage.html"))
                {
                    stream.Position = 0;
                    using (var fileStream = new FileStream(filePath, FileMode.CreateNew))
                    {
                        stream.CopyTo(fileStream);
                        fileStream.Flush();
                    }
                }
                return filePath;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, typeof(HtmlPageHelper), nameof(GetBlankPageFilePath));
                return null;
            }
        }
    }
}
