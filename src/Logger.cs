/*
 * Appends one line per call to launcher.log in the application base directory: local time, the
 * level in brackets, then the message.
 */
using System;
using System.IO;

namespace Dranonix
{
    public static class Logger
    {
        private static readonly object sync = new object();
        private static readonly string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "launcher.log");

        public static void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public static void LogWarning(string message)
        {
            Write("WARNING", message);
        }

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            // The lock keeps concurrent appends within this process from interleaving; file errors
            // are not caught and reach the caller.
            lock (sync)
            {
                File.AppendAllText(logFilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {message}{Environment.NewLine}");
            }
        }
    }
}
