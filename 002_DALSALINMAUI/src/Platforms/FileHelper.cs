/*
 * Manages a Statements folder under the user's documents directory, with one subfolder per
 * statement token that holds the files. Every method goes through GetBaseDirectory, which creates
 * the Statements folder on demand, so even the existence check leaves that folder behind.
 */
using System;
using System.IO;
using Android.Content;
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.Platforms
{
    public class FileHelper : IFileHelper
    {
        private string GetBaseDirectory(string folderName)
        {
            var basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), folderName);
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            return basePath;
        }

        /// <summary>
        /// Empties the Statements folder, deleting subfolders recursively and then files, but keeps
        /// the folder itself; an error stops the work part-way and is only logged.
        /// </summary>
        public void DeleteStatementDirectory()
        {
            try
            {
                var statementDirectoryPath = GetBaseDirectory("Statements");

                if (statementDirectoryPath is null)
                    return;

                DirectoryInfo directory = new DirectoryInfo(statementDirectoryPath);

                foreach (DirectoryInfo directoryInfo in directory.EnumerateDirectories())
                {
                    directoryInfo.Delete(true);
                }

                foreach (FileInfo file in directory.EnumerateFiles())
                {
                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(DeleteStatementDirectory));
            }
        }

        /// <summary>
        /// Creates the token subfolder if needed but not the file, so the returned path may point
        /// to a file that does not exist yet.
        /// </summary>
        public string GetStatementsPath(string statmentTokenFolderName, string filename)
        {
            var filesDir = Path.Combine(GetBaseDirectory("Statements"), statmentTokenFolderName);
            if (!Directory.Exists(filesDir))
            {
                Directory.CreateDirectory(filesDir);
            }
            var path = Path.Combine(filesDir, filename);
            return path;
        }

        public bool IsStatementTokenDirectoryExists(string statmentTokenFolderName)
        {
            // Only checks for the token subfolder; unlike GetStatementsPath, it never creates it.
            var filesDir = Path.Combine(GetBaseDirectory("Statements"), statmentTokenFolderName);
            if (Directory.Exists(filesDir))
                return true;
            else
                return false;
        }
    }
}
