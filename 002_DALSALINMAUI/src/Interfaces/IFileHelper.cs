/*
 * File-system access for downloaded statements, kept in folders named by statement token.
 */
namespace DALSALIN.MAUI.Interfaces
{
    public interface IFileHelper
    {
        string GetStatementsPath(string statmentTokenFolderName, string filename);

        bool IsStatementTokenDirectoryExists(string statmentTokenFolderName);

        void DeleteStatementDirectory();
    }
}
