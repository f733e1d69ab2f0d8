/*
 * Helpers for reporting exceptions: building long stack-trace text, sorting network failures into
 * transient, timeout or offline cases, spotting storage "not found" errors, and logging a message
 * while also appending it to a running string. The two transient checks work together: the
 * detailed overload tests exception types first, then falls back to the text-matching overload.
 * All logging goes through a class logger that is created lazily from the shared application
 * logger.
 */
#region USING_DIRECTIVES

using System;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Newtonsoft.Json;
using NorneVio;

#endregion


namespace NorneVio
    {
    public static class ExceptionExtensions
        {
        private static IPALog m_log;

        /// <summary>
        /// Lazy getter. If Logging.AppLogger is not yet set, GetClassLogger returns null, m_log
        /// stays null, and the next access tries again.
        /// </summary>
        private static IPALog log
            {
            get
                {
                if (null == m_log)
                    {
                    m_log = Logging.GetClassLogger();
                    }
                return m_log;
                }
            }

        /// <summary>
        /// Returns the exception text, then its own stack, then the current call stack. On any
        /// failure, such as a null ex, the exception is swallowed and the fixed failure text, or
        /// whatever was built so far, is returned.
        /// </summary>
        public static string FullStack(this Exception ex)
            {
            string st = "Failure in ExceptionExtensions::FullStack";
            try
                {
                st = ex.ToString();
                st += "\r\nFULL STACK:\r\n";
                // Skips three frames, counting this method, so the trace starts further up the
                // caller chain.
                StackTrace stackTrace = new StackTrace(3, true);
                StackTrace exceptionStackTrace = new StackTrace(ex, true);
                st += exceptionStackTrace.ToString() + stackTrace.ToString();
                }
            catch (Exception exa)
                {
                }
            return st;
            }

        public static string FullStack()
            {
            string st = string.Empty;
            try
                {
                st = "FULL STACK:\r\n";
                // Skips two frames, counting this method.
                StackTrace stackTrace = new StackTrace(2, true);
                st += stackTrace.ToString();
                }
            catch (Exception exa)
                {
                }
            return st;
            }

        // A transient exception like Connection reset by peer, the request was aborted, connection is closed, etc
        // Not a hard failure, we don't care
        public static bool IsTransientException(this Exception ex, string hint, ref bool onLine, out bool timedOut)
            {
            bool known = true;
            timedOut = false;
            // Every WebException, whatever its status, sets timedOut and counts as known. Only a
            // name resolution failure also clears onLine.
            if (ex is WebException)
                {
                WebException wex = ex as WebException;
                if (wex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                    log.InfoFormat("{0} got a name resolution failure, this happens normally when offline. resourceName: {1}",
                        EH.GetCallingMethodName(2), hint);
                    // onLine is only ever set to false here and never back to true, so the
                    // caller's existing value is otherwise kept through the ref parameter.
                    onLine = false;
                    }
                else if (wex.Status == WebExceptionStatus.Timeout)
                    {
                    log.InfoFormat("{0} got a timeout, this happens normally due to network conditions. resourceName: {1}",
                        EH.GetCallingMethodName(2), hint);
                    }
                else
                    {
                    EH.StdLog("Unanticipated WebException LOGONCE 3", log, PALogLevel.Warn, wex, false, 3,
                        ReflectionHelper.PrintNameVal(() => hint));
                    }
                timedOut = true;
                }
            else if (ex is TimeoutException)
                {
                EH.StdLog("Timeout exc-toexxx LOGONCE 3 ", log, PALogLevel.Warn, ex, false, 3,
                    ReflectionHelper.PrintNameVal(() => hint));
                timedOut = true;
                }
            else if (IsTransientException(ex))
                {
                log.InfoFormat("{0} got a timeout, this happens normally due to network conditions. resourceName: {1}",
                    EH.GetCallingMethodName(2), hint);
                timedOut = true;
                }
            else
                {
                // No branch matched, so the method returns false and timedOut stays false.
                known = false;
                }
            return known;
            }

        public static bool IsTransientException(this Exception ex)
            {
            bool isTransient = false;
            // ToString includes inner exceptions and stack traces, so a phrase nested anywhere in
            // the chain still matches.
            string exString = ex.ToString();
            if (exString.ContainsInsensitiveTrim("has timed out")
                || exString.ContainsInsensitiveTrim("did not properly respond after a period of time")
                || exString.ContainsInsensitiveTrim("The request timed out")
                || exString.ContainsInsensitiveTrim("Connection reset by peer")
                || exString.ContainsInsensitiveTrim("Connection timed out")
                || exString.ContainsInsensitiveTrim("remote name could not be resolved")
                || exString.ContainsInsensitiveTrim("The underlying connection was closed")
                || exString.ContainsInsensitiveTrim("System.ObjectDisposedException: Cannot access a disposed object")
                || exString.ContainsInsensitiveTrim("status 503") // Server too busy
                )
                {
                isTransient = true;
                }
            if (isTransient)
                {
                // Depth 2 names the method that called this check, not this method itself.
                string callerName = EH.GetCallingMethodName(2);
                log.WarnFormat("Possibly transient timeout for remote call by {0}.  {1}", callerName, ex.Message);
                }
            return isTransient;
            }

        /// <summary>
        /// A StorageException counts here only with status 404; a null exception returns false.
        /// </summary>
        public static bool IsCloudNotFoundException(this Exception ex)
            {
            bool known = false;
            if (null != ex)
                {
                // A local FileNotFoundException counts as not-found as well, so callers can treat
                // file and cloud lookups alike.
                if (ex is System.IO.FileNotFoundException)
                    {
                    known = true;
                    }
                if (ex is StorageException se && se.RequestInformation?.HttpStatusCode == 404)
                    {
                    known = true;
                    }
                }
            return known;
            }

        public static void InfoFormatAccumulate(this IPALog log, ref string accumulator, string fmt, params object[] args)
            {
            try
                {
                string formattedMessage;
                // With no args, fmt is used as-is, so literal braces in it are not parsed as
                // format items.
                if (0 != args.Length)
                    {
                    formattedMessage = string.Format(fmt, args);
                    }
                else
                    {
                    formattedMessage = fmt;
                    }
                log.Info(formattedMessage);
                // The line break goes in only between messages: "" plus "a" gives "a", then "b"
                // gives "a\r\nb".
                if (StringExtension.NotNullEmpty(accumulator)) accumulator += "\r\n";
                accumulator += formattedMessage;
                }
            catch (Exception ex)
                {
                // A format or logging failure is logged here and not rethrown, and the accumulator
                // is left unchanged.
                EH.StdLogException(log, ex);
                }
            }
        }
    }
