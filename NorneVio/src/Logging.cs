/*
 * Central place for getting loggers and recording failures. Class and sub loggers come from the
 * static AppLogger and are null until that is assigned. The error helpers format a message, mark a
 * dtoResult as failed, and log it. Two debug helpers write an object as indented JSON, or copy a
 * file, into the app's temp folder. Their file names are numbered by a counter shared per app.
 */
#region USING_DIRECTIVES

using prot3g;
using System;
using System.Collections.Generic;
using System.IO;
using MessagesPCL;
using Newtonsoft.Json;

#endregion


namespace NorneVio
    {
    public class Logging
        {
        public static IPALog AppLogger = null;

        public static string UDP_LOG_TIMESTAMP_FORMAT = "M-d-yy HH:mm:ss.fff";

        /// <summary>
        /// With the default empty name, the class name comes from the caller through EH. Returns
        /// null while AppLogger is unset.
        /// </summary>
        public static IPALog GetClassLogger(string className = "")
            {
            IPALog log = null;
            if (0 == className.Length)
                {
                className = EH.GetCallingMethodTypeName();
                }
            if (null == AppLogger)
                {
                log = null;
                }
            else
                {
                log = AppLogger.GetLogger(className);
                }

            return log;
            }

        public static bool IsDebug()
            {
            return true;
            }

        /// <summary>
        /// An empty id becomes a new GUID string, so each such call gets a distinct sub logger.
        /// Returns null while AppLogger is unset.
        /// </summary>
        public static IPALog GetSubLogger(string logID)
            {
            IPALog log = null;
            if (0 == logID.Length)
                {
                logID = Guid.NewGuid().ToString();
                }
            if (null != AppLogger)
                {
                log = AppLogger.GetSubLogger(logID);
                }
            return log;
            }

        /// <summary>
        /// The result takes the same formatted text that is logged as an error, and Result is set
        /// to false.
        /// </summary>
        public static void LogSetErrorMessage(IPALog log, dtoResult result, string fmt, params object[] args)
            {
            string msg = string.Format(fmt, args);
            result.MessageText = msg;
            result.Result = false;
            log.Error(msg);
            }

        // same stack depth
        public static void LogSetErrorMessage(IPALog log, int level, dtoResult result, string fmt, params object[] args)
            {
            string msg = string.Format(fmt, args);
            result.MessageText = msg;
            result.Result = false;
            // typeof(Logging) is passed as the logging type together with the numeric level.
            log.LogAtLevel(typeof(Logging), msg, level);
            }


        public static void LogExceptionSetErrorMessage(IPALog log, dtoResult result, Exception ex, string fmt, params object[] args)
            {
            // If fmt is empty the exception message is used instead.
            string msg = ("General failure: " + ex.Message);

            if (StringExtension.NotNullEmpty(fmt))
                {
                msg = string.Format(fmt, args);
                }

            result.MessageText = msg;
            result.Result = false;
            EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg));
            }

        /// <summary>
        /// Per-AppID sequence numbers, shared by both temp-file methods under a lock. Object and
        /// file dumps for one app therefore use a single numbering.
        /// </summary>
        private static Dictionary<string, int> m_fileCount = new Dictionary<string, int>();

        public static void LogObjectToTempFile(IPALog log, FendaDorHost host, object objToSerialize, string logMessage)
            {
            try
                {
                int curCount = 0;
                lock (m_fileCount)
                    {
                    m_fileCount.TryGetValue(host.AppID, out curCount);
                    // The first call for an AppID gets 1, because TryGetValue leaves 0 for a
                    // missing key before the increment.
                    m_fileCount[host.AppID] = ++curCount;
                    }
                Type objType = objToSerialize.GetType();
                string fullPath = FendaDorHost.GetCircleInternalTempFileName(host.GetAppFolder());
                // The count is padded to eight digits, so the third dump becomes
                // "00000003-DBG-OBJ.txt".
                string fileName = string.Format("{0}-DBG-OBJ.txt ", curCount.ToString().PadLeft("00000000".Length, '0'));
                // Only the folder of the generated temp name is kept, and the numbered name
                // replaces the file part.
                fullPath = Path.Combine(Path.GetDirectoryName(fullPath), fileName);
                log.InfoFormat("{0} >> {1} << logging {2} to {3}", new System.Diagnostics.StackFrame().GetMethod().Name, logMessage, objType, fullPath);
                // WriteAllText replaces any existing file with the same name.
                File.WriteAllText(fullPath, Newtonsoft.Json.JsonConvert.SerializeObject(objToSerialize, Newtonsoft.Json.Formatting.Indented));
                }
            catch (Exception ex)
                {
                EH.StdLogException(log, ex);
                }
            }

        public static void LogFileToTempFile(IPALog log, FendaDorHost host, string fullPath, string logMessage)
            {
            try
                {
                int curCount = 0;
                lock (m_fileCount)
                    {
                    m_fileCount.TryGetValue(host.AppID, out curCount);
                    m_fileCount[host.AppID] = ++curCount;
                    }
                string targetPath = FendaDorHost.GetCircleInternalTempFileName(host.GetAppFolder());
                string fileName = string.Format("{0}-DBG-FILE.txt ", curCount.ToString().PadLeft("00000000".Length, '0'));
                targetPath = Path.Combine(Path.GetDirectoryName(targetPath), fileName);
                log.InfoFormat("{0} >> {1} << logging {2} to {3}", new System.Diagnostics.StackFrame().GetMethod().Name, logMessage, fullPath, targetPath);
                // Copies the source file to the numbered name. Any failure, here or earlier, is
                // logged by the catch below and not rethrown.
                Paths.SafeCopy(fullPath, targetPath, true);
                }
            catch (Exception ex)
                {
                EH.StdLogException(log, ex);
                }
            }
        }
    }
