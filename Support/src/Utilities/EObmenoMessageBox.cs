namespace OBMENO_Utilities.Model
{
    /// <summary>
    /// Buttons of an OBMENO message box; the numbers follow the standard MessageBoxButton.
    /// </summary>
    public enum EObmenoMessageBoxButton
    {
        OK = 0,
        YesNo = 4
    }

    /// <summary>
    /// Symbol shown in an OBMENO message box.
    /// </summary>
    public enum EObmenoMessageBoxImage
    {
        Information,
        Question,
        Warning,
        Error
    }
}
