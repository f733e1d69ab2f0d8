/*
 * Runs a delegate against an ISynchronizeInvoke target, such as a UI control. When the caller is
 * on another thread, the call is marshalled to the target's owning thread through Invoke or
 * BeginInvoke; otherwise the delegate is called inline.
 */
using System;

namespace NorneVio
{
    public static class ControlHelpers
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");

                return m_log;
            }
        }

        public static void InvokeIfRequired<T>(this T control, Action<T> action) where T : System.ComponentModel.ISynchronizeInvoke
        {
            if (control.InvokeRequired)
                control.Invoke(new Action(() => action(control)), null);
            else
            {
                action(control);
            }
        }

        /// <summary>
        /// A cross-thread call returns before the action runs, but on the owning thread the action
        /// still runs synchronously.
        /// </summary>
        public static void BeginInvokeIfRequired<T>(this T control, Action<T> action) where T : System.ComponentModel.ISynchronizeInvoke
        {
            if (control.InvokeRequired)
                control.BeginInvoke(new Action(() => action(control)), null);
            else
            {
                action(control);
            }
        }
    }
}
