/*
 * Holds only a static logger, created on the first read of log and named after the executing
 * assembly; the class has no other members.
 */
using NorneVio;
using System.Reflection;
using MessagesPCL;

namespace NorneVio
{
    public class SyncStatusUserInterface
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger(Assembly.GetExecutingAssembly().GetName().Name);

                return m_log;
            }
        } //  log
    } // class SyncStatusUserInterface
} // namespace NorneVio
