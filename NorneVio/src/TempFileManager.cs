/*
 * Deletes temp files and empty folders for the app and for each host, and is run from
 * CleanupTempFiles or at shutdown. The app temp folder and each host's circle temp folder get at
 * most one pass per day, and only after the app has run a few minutes; these passes delete files
 * more than three days old. A static table of last-clean times per folder, shared by all
 * instances, limits how often each folder is cleaned. A host-wide scan for read-only view and
 * commenting files runs only while a locked flag says such files may exist. The scan clears that
 * flag when it finds nothing, and UserViewTempFileWritten sets it again. The override working
 * folder's ReadOnlyView is cleared on every call of files more than ten seconds old.
 */
namespace NorneVio
{
    using prot3g;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class TempFileManager
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        /// <summary>
        /// Also read as minutes in IsTimeToClean, where it sets the startup delay.
        /// </summary>
        const int THRESHOLD_TO_DELETE_TEMP_FILES_DAYS = 3; // delete only temp files that are 3 days old.
        /// <summary>
        /// Minimum days between two cleanings of the same folder.
        /// </summary>
        const int RUN_TASK_EVERY_DAYS = 1;

        /// <summary>
        /// Last clean time per folder path, case-insensitive. It is written both when IsTimeToClean
        /// first sees a folder and when CleanTempFolder starts a pass.
        /// </summary>
        static ConcurrentDictionary<string, DateTime> m_LastCleaned = new ConcurrentDictionary<string, DateTime>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// All steps share one try, so an exception at one host skips the hosts after it and the
        /// override folder too.
        /// </summary>
        internal void CleanupTempFiles()
        {
            try
            {
                ElapsedTimer t = new ElapsedTimer(new System.Diagnostics.StackFrame().GetMethod().Name);

                string tempFolder = ClientShared.GetAppPublicTempFolder();
                if (IsTimeToClean(tempFolder))
                {
                    CleanTempFolder(tempFolder, useSeveralDayMinAge: true, useTenSecondMinAge:false);
                }
                // Read once, so a host that finds none does not stop the scan of the hosts after it.
                bool possiblyUserDocViewTempFiles = AreTherePossiblyUserDocViewTempFiles();
                // Null hosts are skipped.
                foreach (var host in ClientShared.Instance.GetFendaDorHosts())
                {
                    if (host!=null)
                    {
                        if (possiblyUserDocViewTempFiles)
                        {
                            CleanupUserDocViewCommentTempFiles(host);
                        }
                        
                        var circleFolder = host.GetPublicCircleTempFolder();

                        if (IsTimeToClean(circleFolder))
                        {
                            CleanTempFolder(circleFolder, useSeveralDayMinAge: true, useTenSecondMinAge: false);
                        }
                    }

                }
                DeleteOverrideWorkingFolderTempFiles();

                t.ElapsedMs("", 4000);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Lists every file under the host's app folder and keeps those whose folder path contains
        /// ReadOnlyView or ReadOnlyCommenting, with case counting. It adds the platform handler's
        /// list, then deletes each file more than ten seconds old. Only an empty combined list
        /// clears the scan flag. If files exist but are all too new, the flag stays set and the
        /// next run scans again.
        /// </summary>
        private void CleanupUserDocViewCommentTempFiles(FendaDorHost host)
        {
            try
            {
                log.InfoFormat("{0}-{1} about to do expensive SCAN SCANOPTY", GetType().Name, new StackFrame().GetMethod().Name);

                // Walks the whole app folder tree, which is why this runs only while the flag is
                // set.
                List<string> allFilesToDelete = Directory.GetFiles(host.GetAppFolder(), "*", SearchOption.AllDirectories).ToList();
                List<string> filesToDelete = allFilesToDelete.Where(s => new FileInfo(s).Directory.FullName.Contains("ReadOnlyView")).ToList();
                filesToDelete.AddRange(allFilesToDelete.Where(s => new FileInfo(s).Directory.FullName.Contains("ReadOnlyCommenting")).ToList());
                filesToDelete.AddRange(ClientShared.Instance.PlatformSpecificHandler.FilesToDelete());

                if (filesToDelete.Count > 0)
                {
                    log.InfoFormat("Files to delete found: {0}", filesToDelete.Count);

                    foreach (string fullPath in filesToDelete)
                    {
                        FileInfo fileInfo = new FileInfo(fullPath);
                        // Files written in the last ten seconds are kept and looked at again on a
                        // later run.
                        if (IsFileTenSecondsOld(fileInfo))
                        {
                            log.InfoFormat("{0} deleting {1}", new StackFrame().GetMethod().Name, fileInfo.FullName);
                            Paths.SafeDelete(fullPath);
                        }
                    }
                }
                else
                {
                    FoundZeroUserViewTempFiles();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Goes through the same timing gates as a normal run, so a folder cleaned within the last
        /// day is skipped at shutdown too.
        /// </summary>
        internal void PerformShutdownTasks()
        {
            log.InfoFormat("{0}-{1} starting cleanup...", this.GetType().Name, new StackFrame().GetMethod().Name);
            
            this.CleanupTempFiles();
            log.InfoFormat("{0}-{1} cleanup DONE.", this.GetType().Name, new StackFrame().GetMethod().Name);

        }

        /// <summary>
        /// Runs only when the override setting is non-empty. It has no daily gate and uses the
        /// ten-second age rule.
        /// </summary>
        private void DeleteOverrideWorkingFolderTempFiles()
        {
            if (FendaDorConfig.Settings.OverrideWorkingFolderForEditView.NotNullEmpty())
            {
                var readOnlyFolder = Path.Combine(FendaDorConfig.Settings.OverrideWorkingFolderForEditView, "ReadOnlyView");

                if (Directory.Exists(readOnlyFolder))
                {
                    CleanTempFolder(readOnlyFolder, useSeveralDayMinAge: false, useTenSecondMinAge:true);
                }
            }
        }

        private bool IsTimeToClean(string folderPath)
        {
            // True only after more than 3 minutes of run time. After that, a folder seen for the
            // first time is cleaned at once, and later only once a full day has passed since its
            // stored time. For example, 23 hours since the last pass gives false, and 25 hours
            // gives true.
            bool ret = false;

            // don't bother cleaning up the temp folders if the app has been running less than 3 mins
            if (DateTime.UtcNow.Subtract(ClientShared.ClientStarted).TotalMinutes > THRESHOLD_TO_DELETE_TEMP_FILES_DAYS)
            {

                DateTime lastCleaned = DateTime.MinValue;
                if (m_LastCleaned.TryGetValue(folderPath, out lastCleaned))
                {
                    ret = (DateTime.UtcNow.Subtract(lastCleaned).TotalDays >= RUN_TASK_EVERY_DAYS);
                }
                else
                {
                    ret = true;
                    // The time is stored here before any cleaning, and CleanTempFolder stores it
                    // again.
                    m_LastCleaned[folderPath] = DateTime.UtcNow;
                }
            }

            return ret;
        }


        /// <summary>
        /// Works in two phases. It collects the files that pass the age rule, deletes those that
        /// are not locked, then removes empty subfolders. When both flags are set, the ten-second
        /// rule wins because it is applied last. When neither is set, every file qualifies. A
        /// missing folder is logged and its clean time is not updated. The top folder itself is
        /// never removed.
        /// </summary>
        static private void CleanTempFolder(string folderPath, bool useSeveralDayMinAge, bool useTenSecondMinAge)
        {
            try
            {
                log.InfoFormat("{0} cleaning temp folder '{1}'", new StackFrame().GetMethod().Name, folderPath);
                if (!Directory.Exists(folderPath))
                {
                    log.InfoFormat("{0} folder '{1}' not found", new System.Diagnostics.StackFrame().GetMethod().Name, folderPath);
                    return;
                }
                // Stored before deleting, so a pass that fails partway still counts as that day's
                // cleaning.
                m_LastCleaned[folderPath] = DateTime.UtcNow;

                try
                {
                    // clean up files 
                    var files = Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories);
                    var deleteList = new List<string>();
                    foreach (var file in files)
                    {
                        var fi = new FileInfo(file);
                        bool deleteFile = true;
                        if (useSeveralDayMinAge)
                        {
                            // Strictly more than 3 days: a file last written 3.5 days ago is
                            // deleted, and one written 2.9 days ago is kept.
                            deleteFile = G.TimeFix.UtcNow.Subtract(fi.LastWriteTimeUtc).TotalDays > THRESHOLD_TO_DELETE_TEMP_FILES_DAYS;
                        }
                        if (useTenSecondMinAge)
                        {
                            deleteFile = IsFileTenSecondsOld(fi);                            
                        }
                        if (deleteFile)
                        {
                            deleteList.Add(file);
                        }
                    }
                    foreach (var file in deleteList)
                    {
                        // Locked files stay in place until a later pass.
                        if (!Paths.IsFileLocked(file))
                        {
                            Paths.SafeDelete(file);
                        }
                    }

                    // clean up empty circle folders
                    // Deepest first, so a folder holding only empty folders is empty by its turn.
                    var folders = Directory.GetDirectories(folderPath, "*", SearchOption.AllDirectories);
                    // Sorting by path length puts deeper folders first, since they share the root
                    // and have longer paths.
                    foreach (var folder in folders.OrderByDescending(f => f.Length))
                    {
                        // Searches recursively, so a folder whose files sit only in its subfolders
                        // is kept.
                        var userFilesInThisFolder = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                        if (userFilesInThisFolder.Length == 0)
                        {
                            try
                            {
                                // Non-recursive, so it throws if an empty subfolder is still
                                // there. That one folder is logged and the loop goes on.
                                Directory.Delete(folder);
                            }
                            catch (Exception ex)
                            {
                                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => folder, false));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => folderPath, false));
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => folderPath, false));
            }
        }

        /// <summary>
        /// Starts true so the first run scans. It is read and written only under the lock below.
        /// </summary>
        private bool m_possiblyFilesInUserDocViewTempFolder = true;
        private object m_possiblyFilesInUserDocViewTempFolderLock = new object();


        /// <summary>
        /// Sets the flag again so the next cleanup scans the host folders.
        /// </summary>
        public void UserViewTempFileWritten()
        {
            lock (m_possiblyFilesInUserDocViewTempFolderLock)
            {
                m_possiblyFilesInUserDocViewTempFolder = true;

            }
        }
        public void FoundZeroUserViewTempFiles()
        {
            lock (m_possiblyFilesInUserDocViewTempFolderLock)
            {
                m_possiblyFilesInUserDocViewTempFolder = false;
            }
            log.InfoFormat("{0} found zero, no more checking SCANOPTY", new System.Diagnostics.StackFrame().GetMethod().Name);

        }
        private bool AreTherePossiblyUserDocViewTempFiles()
        {
            bool ret = false;
            lock (m_possiblyFilesInUserDocViewTempFolderLock)
            {
                ret = this.m_possiblyFilesInUserDocViewTempFolder;

            }
            if (!ret) log.DebugFormat("{0}-{1} could not possibly be any temp files SCANOPTY", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            return ret;
        }
        /// <summary>
        /// True only when more than 10 seconds have passed since the last write. An exception gives
        /// false, which keeps the file.
        /// </summary>
        private static bool IsFileTenSecondsOld(FileInfo fi)
        {
            bool ret = false;
            try
            {
                ret = (DateTime.UtcNow - fi.LastWriteTimeUtc).TotalSeconds > 10;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);

            }
            return ret;
        }
    }
}
