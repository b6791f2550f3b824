namespace OBMENO_LanguageManager
{
    /// <summary>
    /// Named text keys for GetText. Each value is a row of the text table (Texts.tsv).
    /// </summary>
    public static class ObmenoLanguageKeys
    {
        public const int WCOMMON_OPT_NONE = 900;
        public const int WCOMMON_OPT_LANDSCAPE = 901;
        public const int WCOMMON_OPT_PORTRAIT = 902;
        public const int WDLG_PRINTTO = 903;
        public const int WACTION_EXPORT_ACTIVELAYOUT = 904;
        public const int WMESSAGE_SUCCESSFULLY_EXPORTED = 905;
        public const int WMESSAGE_ERROR_OCCURED_DURING_PRINT = 906;

        // Button captions of the message box (ObmenoWindowManager).
        public const int WCOMMON_BTN_OK = 910;
        public const int WCOMMON_BTN_YES = 911;
        public const int WCOMMON_BTN_NO = 912;
    }
}
