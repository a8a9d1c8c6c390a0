namespace ZenreRex.Core.Dependencies.Interfaces
{
    /// <summary>The platform's path of the SQLite file.</summary>
    public interface ISQLite
    {
        string GetConnection(string dbName);
    }

    /// <summary>The platform's overlay for progress and messages.</summary>
    public interface IHUD
    {
        void Display(string message);
        void Dismiss();
        void DisplayError(string message, int milliseconds);
        void DisplaySuccess(string message, int milliseconds);
        void DisplayProgress(string message, int percent);
        void ShowToast(string message, int milliseconds);
    }

    /// <summary>The contacts of the device.</summary>
    public interface IContacts
    {
        void AddContact(string firstname, string lastname, string phone, string mobile, string email);
    }
}
