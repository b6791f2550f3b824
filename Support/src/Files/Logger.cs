using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace OBMENO_Files.Utilities
{
    /// <summary>
    /// Appends time-stamped lines to the log file of the running program:
    /// %LOCALAPPDATA%\OBMENO\Logs\&lt;program&gt;.log. It is called from catch blocks and exception handlers,
    /// so a log file that cannot be written is skipped instead of throwing.
    /// </summary>
    public static class Logger
    {
        private static readonly object LockObject = new object();

        private static string LogFilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBMENO", "Logs",
            (Assembly.GetEntryAssembly()?.GetName().Name ?? "OBMENO") + ".log");

        public static void WriteToLogFile(string message)
        {
            lock (LockObject)
            {
                try
                {
                    string path = LogFilePath;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        public static Task WriteToLogFileAsync(string message)
        {
            return Task.Run(() => WriteToLogFile(message));
        }
    }
}
