/*
 * Maps a file path to a PaFileType, first by its extension and then, if that gives nothing, by the
 * dot-separated parts of the file name. It falls back to Other when neither matches or when an
 * exception is logged.
 */
using System;

namespace NorneVio
{
    // MPF: master profile
    // PVM: profile version metadata
    // NTF: notification dismissal hints

    public class PaFileTypeUtil
    {

        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();

                return m_log;
            }
        }

        public static PaFileType GetPaFileType(string fullPath)
        {
            PaFileType fileType = PaFileType.Other;

            try
            {
                // Lower-casing makes the extension match regardless of case, so "X.MPF" gives
                // MasterProfile; a null path makes ToLower throw, the catch logs it and Other is
                // returned.
                string ext = System.IO.Path.GetExtension(fullPath).ToLower();
                switch (ext)
                {
                    case ".mpf":
                        fileType = PaFileType.MasterProfile;
                        break;
                    case ".pvm":
                        fileType = PaFileType.Pvm;
                        break;
                    case ".ntf":
                        fileType = PaFileType.MpfNotifDismissals;
                        break;
                }
                if (fileType == PaFileType.Other)
                {
                    // Splits on literal dots: "SYS.abc.FMAP.json" gives four parts with SYS first
                    // and FMAP third, so it becomes SysFmap, while a name with fewer than four
                    // parts stays Other.
                    string[] parts = System.Text.RegularExpressions.Regex.Split(System.IO.Path.GetFileName(fullPath), "\\.");
                    if (parts.Length >= 4)
                    {
                        if (parts[0].EqualsInsensitive("SYS"))
                        {
                            if (parts[2].EqualsInsensitive("FMAP"))
                            {
                                fileType = PaFileType.SysFmap;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLog("Unexpected problem identifying incoming file type", log, PALogLevel.Error, ex, true, null, ReflectionHelper.PrintNameVal(() => fullPath));
            }

            return fileType;
        }

    } // class
} // namespace
