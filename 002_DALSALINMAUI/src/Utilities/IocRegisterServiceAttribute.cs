namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Marks a class that is registered with the service container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IocRegisterServiceAttribute : Attribute
    {
    }
}
