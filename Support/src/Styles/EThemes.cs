namespace OBMENO_Styles.Themes
{
    /// <summary>
    /// Colour theme of the programs. Undefined means no theme dictionary is loaded.
    /// </summary>
    public enum EThemes
    {
        Undefined,
        OBMENO_Colorful
    }
}
