using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using MessagesPCL;

namespace NorneVio
{
    /// <summary>
    /// Exception and log helpers used by every class. A null log (Logging.AppLogger not set yet)
    /// writes to the console instead, so an error path never throws.
    /// </summary>
    public static class EH
    {
        private static ConcurrentDictionary<string, int> m_logOnceCounts = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// The given name, or the calling method's name when none is given.
        /// </summary>
        public static string MethodName(string methodName = "")
        {
            return string.IsNullOrEmpty(methodName) ? GetCallingMethodName(2) : methodName;
        }

        /// <summary>
        /// Name of the method depth frames above this one (1 = the caller).
        /// </summary>
        public static string GetCallingMethodName(int depth)
        {
            var method = new StackFrame(depth).GetMethod();
            return method == null ? string.Empty : method.Name;
        }

        public static string GetCallingMethodNames(int startDepth = 2, int count = 3)
        {
            var frames = new StackTrace(startDepth).GetFrames() ?? new StackFrame[0];
            return string.Join(" < ", frames.Take(count).Select(f => f.GetMethod()?.Name));
        }

        /// <summary>
        /// Name of the type whose code called the method that called this one.
        /// </summary>
        public static string GetCallingMethodTypeName()
        {
            var method = new StackFrame(2).GetMethod();
            return method?.DeclaringType == null ? string.Empty : method.DeclaringType.Name;
        }

        /// <summary>
        /// Logs message at level with the calling method, the context values and, if asked, the
        /// exception's full stack. With logOnceCount the same message is logged that many times at
        /// most in the process.
        /// </summary>
        public static void StdLog(string message, IPALog log, int level = PALogLevel.Error, Exception ex = null, bool includeStack = true, int? logOnceCount = null, params object[] contextVars)
        {
            if (logOnceCount.HasValue && m_logOnceCounts.AddOrUpdate(message ?? string.Empty, 1, (k, c) => c + 1) > logOnceCount.Value)
            {
                return;
            }
            string text = string.Format("{0}: {1}", GetCallingMethodName(2), message);
            if (contextVars != null && contextVars.Length > 0)
            {
                text += " " + string.Join(" ", contextVars);
            }
            if (ex != null)
            {
                text += Environment.NewLine + (includeStack ? ex.FullStack() : ex.Message);
            }
            if (log == null)
            {
                Console.WriteLine(text);
            }
            else
            {
                log.LogAtLevel(typeof(EH), text, level);
            }
        }

        public static void StdLogException(IPALog log, Exception ex, params object[] contextVars)
        {
            StdLog("Exception: " + ex?.Message, log, PALogLevel.Error, ex, true, null, contextVars);
        }

        public static void LogOnce(IPALog log, int maxTimes, bool includeStack, int level, string fmt, params object[] args)
        {
            StdLog(string.Format(fmt, args), log, level, null, includeStack, maxTimes);
        }

        /// <summary>
        /// Fails result with a message for the user and logs the exception with the context.
        /// </summary>
        public static void DtoResultFailForUserStdLogException(IPALog log, dtoResult result, Exception ex, string userMessageFormat, string arg0, string arg1, string arg2, params object[] contextVars)
        {
            result.Result = false;
            result.MessageText = string.Format(userMessageFormat, arg0, arg1, arg2);
            StdLogException(log, ex, contextVars);
        }
    }
}
