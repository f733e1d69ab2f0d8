using System;

namespace NorneVio
{
    /// <summary>
    /// Logger contract of every class (static IPALog log); BaseSimplePaLogger implements it and the
    /// platform app hands one in as Logging.AppLogger. Levels are the PALogLevel ints.
    /// </summary>
    public interface IPALog
    {
        void Debug(string fmt);
        void DebugFormat(string fmt, params object[] args);
        void Info(string fmt);
        void InfoFormat(string fmt, params object[] args);
        void Warn(string fmt);
        void WarnFormat(string fmt, params object[] args);
        void Error(string fmt);
        void ErrorFormat(string fmt, params object[] args);
        void LogAtLevel(Type declaringType, string msg, int logLevel);
        void SetLevel(int logLevel);
        IPALog GetLogger(string loggerName);
        IPALog GetSubLogger(string logID);
        string GetMostRecentEntriesForLogLevel(int logSize, int logLevel);
    }
}
