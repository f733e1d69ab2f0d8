using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace NorneVio
{
    public class LockObjectForPath
    {
        /// <summary>
        /// One lock object per path, shared process-wide; paths that differ only in case (current
        /// culture) share the same lock.
        /// </summary>
        static Dictionary<string, object> DbPathLockObjects = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);

        public static Object GetLockObjectForPath(string dbPath)
        {
            Object o = null;
            try
            {
                // The dictionary itself is the guard, so lookup and insert happen as one step and
                // two callers asking for a new path always get the same object.
                lock (DbPathLockObjects)
                {
                    if (!DbPathLockObjects.TryGetValue(dbPath, out o))
                    {
                        o = DbPathLockObjects[dbPath] = new Object();
                    }
                }
            }
            catch (Exception ex)
            {
                //Dictionary can be read by dictionarycollision if we read while it's being updated. If that,
                //then may as well re-read when needed, as presumably the write completes before this read again
            }

            // Reached only if the lookup threw, because inside the lock a missing entry is always
            // created.
            if(o == null) Debugger.Break(); //should never happen

            return o;
        }
    }
}
