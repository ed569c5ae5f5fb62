/*
 * Appends timestamped, level-tagged lines to one text file. Each public method builds its message,
 * through Format when it takes arguments, and passes it to Write, which filters by level and
 * appends under a shared lock. Level and LogFile are read on every call, so a change applies from
 * the next line.
 */
using System;
using System.IO;

namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Writes log lines to a file in the user's local application-data folder. Lines below
    /// <see cref="Level"/> are dropped; a line that cannot be written is lost, never thrown.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Guards directory creation and append together, so two threads of this process never
        /// append at once.
        /// </summary>
        private static readonly object FileLock = new object();

        public static LogLevel Level { get; set; } = LogLevel.Debug;

        public static string LogFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DesktopClient", "Logs", "client.log");

        public static void Verbose(string message) => Write(LogLevel.Verbose, message);

        public static void Verbose(string format, params object[] args) => Write(LogLevel.Verbose, Format(format, args));

        public static void Debug(string message) => Write(LogLevel.Debug, message);

        public static void Debug(string format, params object[] args) => Write(LogLevel.Debug, Format(format, args));

        public static void Info(string message) => Write(LogLevel.Info, message);

        public static void Warning(string message) => Write(LogLevel.Warning, message);

        public static void Error(string message) => Write(LogLevel.Error, message);

        public static void Error(string message, Exception exception) => Write(LogLevel.Error, $"{message} {exception}");

        public static void Error(string format, params object[] args) => Write(LogLevel.Error, Format(format, args));

        /// <summary>
        /// The level the streaming protocol logs at, following the client's own level.
        /// </summary>
        public static LogLevel GetProtocolLogLevel() => Level;

        private static string Format(string format, object[] args)
        {
            // No arguments means no parsing, so text with braces such as "{x}" passes through
            // unchanged.
            if (args == null || args.Length == 0)
            {
                return format;
            }

            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // A pattern that does not match its arguments, such as "{1}" with one argument,
                // yields the raw pattern plus the arguments joined by spaces.
                return format + " " + string.Join(" ", args);
            }
        }

        private static void Write(LogLevel level, string message)
        {
            // Relies on the declaration order in LogLevel: with Level at Info, Verbose and Debug
            // lines stop here.
            if (level < Level)
            {
                return;
            }

            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
            try
            {
                lock (FileLock)
                {
                    // Runs on every write, so a deleted log folder or a changed LogFile path is
                    // created before the append.
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    File.AppendAllText(LogFile, line);
                }
            }
            catch (Exception)
            {
                // Logging must never break the caller.
            }
        }
    }
}
