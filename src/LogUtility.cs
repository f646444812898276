/*
 * Appends tagged log lines to a per-day file under the application base directory. The static
 * constructor fixes the path once, and every public Log method funnels into LogToFile, which
 * formats and appends under one shared lock.
 */
using System;
using System.IO;

namespace VLabPlatform
{
    internal sealed class LogUtility
    {
        private static readonly object locker;
        private static string logFile;

        static LogUtility()
        {
            locker = new object();
            string logPath = string.Format("{0}/Logs/ResCenter/", AppDomain.CurrentDomain.BaseDirectory);
            // The date in the file name is taken once, at type initialization, so a process that
            // runs past midnight keeps writing to the first day's file.
            logFile = string.Format("{0}/{1}-plat.log", logPath, DateTime.Now.ToString("yyyy-MM-dd"));

            if (!Directory.Exists(logPath))
            {
                try
                {
                    Directory.CreateDirectory(logPath);
                }
                catch (Exception e)
                {
                    // An exception rethrown from the static constructor is wrapped by the runtime
                    // in TypeInitializationException, and every later access to the type fails.
                    throw e;
                }
            }
        }

        public static void LogInfo(object info)
        {
            // Passing info as an argument to the fixed "{0}" format keeps braces inside the
            // object's text from being read as placeholders.
            LogInfo("{0}", info);
        }
        public static void LogInfo(string format, params object[] args)
        {
            LogToFile("INFO", format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            LogToFile("WARNING", format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            LogToFile("ERROR", format, args);
        }

        private static void LogToFile(string tag, string format, params object[] args)
        {
            // The lock serializes formatting and appending, so concurrent callers never write to
            // the file at the same time.
            lock (locker)
            {
                string logInfo = string.Format(format, args);
                string logMsg = string.Format("{0}-{1}-{2}", DateTime.Now.ToShortDateString(), tag, logInfo);

                using (StreamWriter sr = File.AppendText(logFile))
                {
                    sr.WriteLine(logMsg);
                }
            }
        }
    }
}
