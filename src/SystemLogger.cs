/*
 * Static gate in front of log4net: every log call is dropped until InitSystemLogger has configured
 * log4net from a file while LogType is "fileLog", and also whenever LogType holds anything else.
 * The overloads taking an ILog write under the caller's logger; the others use this class's own
 * logger.
 */
using log4net;
using System;
using log4net.Config;
using System.IO;


namespace PlusWorkflowModule
{
    class SystemLogger
    {
        public static string LogType = "fileLog";
        private static bool isInit = false;
        private static readonly ILog slLogger = LogManager.GetLogger(typeof(SystemLogger));

        public static void InitSystemLogger()
        {
            if (!isInit && LogType.CompareTo("fileLog") == 0)
            {
                // Set before configuring, so repeated calls, such as one per opened batch,
                // configure log4net only once, even if Configure throws.
                isInit = true;
                // Relative path, resolved against the process current directory.
                FileInfo fi = new FileInfo("../../PlusMPM/PlusWorkflowModule.dll.config");
                XmlConfigurator.Configure(fi);
            }
        }

        public static void logInfo(string message)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                slLogger.Info(message);
        }

        public static void logInfo(string message, ILog logger)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                logger.Info(message);
        }

        public static void logDebug(string message)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                slLogger.Debug(message);
        }
        
        public static void logDebug(string message, ILog logger)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                logger.Debug(message);
        }

        public static void logError(string message)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                slLogger.Error(message);
        }

        public static void logError(string message, ILog logger)
        {
            if (isInit && LogType.CompareTo("fileLog") == 0)
                logger.Error(message);
        }
    }
}
