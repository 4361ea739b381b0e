/*
 * Writes log lines to the UnityEngine console by level and, once Initlize opens a file, also
 * appends timestamped lines to that file. Instance creates the single LogManager on first access.
 * Initlize sets the console flag and swaps the file writer under the same lock that Write takes,
 * so no line goes to a writer while it is being replaced.
 */
using System;
using System.IO;

namespace Quaterex.ProjectM.Log
{
    /// <summary>
    /// Sends the client's log lines to the UnityEngine console and, once initialized with file
    /// logging, to a log file. Lines can come from any thread, so the file is written under a lock.
    /// </summary>
    public class LogManager
    {
        public enum LogLevel
        {
            Info,
            Warning,
            Error,
        }

        private static LogManager _instance;
        public static LogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogManager();
                }
                return _instance;
            }
        }

        private readonly object _fileLock = new object();
        /// <summary>
        /// True by default, so Write reaches the console even before Initlize runs.
        /// </summary>
        private bool _enableUnityEngineLog = true;
        /// <summary>
        /// Stays null until file logging is initialized; Write skips the file while it is null.
        /// </summary>
        private StreamWriter _logFile;

        protected LogManager()
        {
        }

        /// <summary>
        /// The log file is named logName plus the start time and created in logPath.
        /// </summary>
        public bool Initlize(bool enableUnityEngineLog, bool enableFileLog, string logPath, string logName)
        {
            _enableUnityEngineLog = enableUnityEngineLog;
            if (!enableFileLog)
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(logPath);
                // The start time uses a sortable pattern, so logName client gives a name shaped
                // like client_YYYYMMDD_HHMMSS.txt.
                string filePath = Path.Combine(logPath, string.Format("{0}_{1}.txt", logName, DateTime.Now.ToString("yyyyMMdd_HHmmss")));
                lock (_fileLock)
                {
                    if (_logFile != null)
                    {
                        _logFile.Close();
                    }
                    // Opened in append mode, so a second Initlize within the same second reuses
                    // that file rather than truncating it; AutoFlush pushes each line out as it is
                    // written.
                    _logFile = new StreamWriter(filePath, true);
                    _logFile.AutoFlush = true;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("LogManager::Initlize fail " + e.Message);
                return false;
            }
            return true;
        }

        public void Write(LogLevel level, string message)
        {
            if (_enableUnityEngineLog)
            {
                switch (level)
                {
                    case LogLevel.Warning:
                        UnityEngine.Debug.LogWarning(message);
                        break;
                    case LogLevel.Error:
                        UnityEngine.Debug.LogError(message);
                        break;
                    default:
                        UnityEngine.Debug.Log(message);
                        break;
                }
            }

            lock (_fileLock)
            {
                if (_logFile != null)
                {
                    // A level is formatted by its enum name, giving a line such as
                    // "[09:05:03.042][Warning] disk low".
                    _logFile.WriteLine(string.Format("[{0}][{1}] {2}", DateTime.Now.ToString("HH:mm:ss.fff"), level, message));
                }
            }
        }
    }
}
