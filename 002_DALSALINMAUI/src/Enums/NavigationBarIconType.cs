namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// The bottom bar tab shown as selected on a page.
    /// </summary>
    public enum NavigationBarIconType
    {
        None,
        Home,
        Outage,
        MyBill,
        MyAccount,
        Settings,
        CreateAccount
    }
}
