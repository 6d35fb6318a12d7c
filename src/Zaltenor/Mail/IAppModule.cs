namespace Zaltenor.Mail
{
    /// <summary>
    /// A module of the application (the main window is one).
    /// </summary>
    public interface IAppModule
    {
    }
}
