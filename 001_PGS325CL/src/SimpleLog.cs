namespace PGS325CL
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>
    /// Appends timestamped lines to a daily file in LogDir.
    /// </summary>
    public static class SimpleLog
    {
        public enum Severity
        {
            Info,
            Warning,
            Error,
            Exception
        }

        public static string LogDir = Path.Combine(Config.appDirectory, "logs");
        private static readonly object locker = new object();

        public static void Log(string message, Severity severity = Severity.Info, bool useBackgroundTask = true, int framesToSkip = 0)
        {
            // framesToSkip counts callers above the one named in the line.
            var method = new StackFrame(framesToSkip + 1).GetMethod();
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {severity} {method?.DeclaringType?.Name}.{method?.Name}: {message}";
            if (useBackgroundTask)
            {
                Task.Run(() => Write(line));
            }
            else
            {
                Write(line);
            }
        }

        public static void Log(Exception ex, bool useBackgroundTask = true, int framesToSkip = 0)
        {
            Log(ex.ToString(), Severity.Exception, useBackgroundTask, framesToSkip + 1);
        }

        private static void Write(string line)
        {
            lock (locker)
            {
                try
                {
                    Directory.CreateDirectory(LogDir);
                    File.AppendAllText(Path.Combine(LogDir, $"{DateTime.Now:yyyy-MM-dd}.log"), line + Environment.NewLine);
                }
                catch
                {
                    // a log that cannot be written is dropped
                }
            }
        }
    }
}
