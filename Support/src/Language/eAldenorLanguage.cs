namespace aldenor.Language
{
    /// <summary>
    /// Languages as the licence server and the aldenor libraries name them.
    /// </summary>
    public enum eAldenorLanguage
    {
        aldenorLanguage_unknown,
        aldenorLanguage_German,
        aldenorLanguage_English,
        aldenorLanguage_Italian,
        aldenorLanguage_French,
        aldenorLanguage_Spanish,
        aldenorLanguage_Polish,
        aldenorLanguage_Czech,
        aldenorLanguage_Russian
    }
}
