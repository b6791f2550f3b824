namespace obmeno.Util
{
    /// <summary>
    /// Log of the PaL library; it writes to the same log file as OBMENO_Files.Utilities.Logger.
    /// </summary>
    public static class Logger
    {
        public static void writeToLogFile(string message)
        {
            OBMENO_Files.Utilities.Logger.WriteToLogFile(message);
        }
    }
}
