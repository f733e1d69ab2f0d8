/*
 * Encrypts and decrypts circle files, message fields and strings with per-topic AES keys. Every
 * operation first resolves a key file through GetAESFileByTopicID. That is the circle's circle.aes
 * for an empty topic ID, the default channel or a public topic with Version above zero, otherwise
 * the topic folder's topic.aes, and an empty path for an unknown or deleted topic.
 * GetKeyAndIVForFile then unprotects that file into a 32-byte key and a 16-byte IV, and
 * EncryptionCore does the cipher work. File decryption holds a named PaMutex on the source path,
 * and most entry points log exceptions and report failure through a bool, null or dtoResult.
 */
using System;
using System.Text;
using MessagesPCL;
using prot3g;

namespace NorneVio
{
    public class FendaDorEncryption
    {
        /// <summary>
        /// Cached logger shared by every static method here; created lazily by the log property on
        /// first access and reused afterwards.
        /// </summary>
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
        /// <summary>
        /// Produces a plain copy of a circle file at tempFile and reports through ret. Encrypted
        /// records are decrypted with the topic key, using the IV stored in the key file, and plain
        /// ones are copied. On decryption failure ret.Result is left as it was and an error message
        /// is added. Unlike DecryptCircleFileToByteStream, it does not call
        /// EnsureFileAvailableLocally, so the circle file must already be on disk.
        /// </summary>
        internal static void GetCircleFileToLocalFile(dtoResult ret, FendaDorHost host, FileRecord fileRec, string tempFile, bool makeDestinationReadOnly)
        {
            try
            {
                string circFile = fileRec.GetLocalFullPath(host);
                if (fileRec.Encrypted)
                {
                    if (DecryptAESFileToFileEasyOnMemory(host, fileRec.TopicID, circFile, tempFile))
                    {
                        // The read-only flag is applied only after a successful decrypt; the
                        // plain-copy branch never applies it.
                        if (makeDestinationReadOnly)
                        {
                            prot3g.Paths.MakeReadOnly(tempFile);
                        }
                        ret.Result = true;
                    }
                    else
                    {
                        Logging.LogSetErrorMessage(log, ret, "There was a problem decrypting the file '{0}'.", fileRec.FileName);
                    }
                }
                else
                {
                    // The copy's boolean outcome becomes ret.Result directly.
                    ret.Result = prot3g.Paths.SafeCopy(circFile, tempFile, true);
                    if (!ret.Result)
                    {
                        Logging.LogSetErrorMessage(log, ret, "Unable to copy file to '{0}'", tempFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from resolving the path, becomes an error message on
                // ret instead of propagating.
                Logging.LogExceptionSetErrorMessage(log, ret, ex, "Unable to prepare file for viewing: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns the decrypted bytes of a circle file in ret.ObjectData1. The file is first made
        /// available locally. If that fails, or if it only started an on-demand sync, ret comes
        /// back without data and the caller must ask again later.
        /// </summary>
        internal static dtoResult DecryptCircleFileToByteStream(FendaDorHost host, FileRecord fileRec)
        {
            dtoResult ret = new dtoResult();
            try
            {
                string circFile = fileRec.GetLocalFullPath(host);
                if (!host.EnsureFileAvailableLocally(ret, fileRec, true))
                {
                    return ret;
                }
                // EnsureFileAvailableLocally can succeed while only starting a download; this
                // marker in StringData1 means no bytes exist yet, so nothing is read.
                if (ret.StringData1 == "FILE_NOT_ON_DISK_ONDEMAND_SYNC_INITIATED")
                {
                    return ret;
                }
                if (fileRec.Encrypted)
                {
                    // The decryption helper writes its outcome into ret itself, including
                    // ObjectData1 on success.
                    DecryptAESFileToByteArray(ret, host, fileRec.TopicID, circFile);
                }
                else
                {
                    // Unencrypted files are read whole into memory.
                    ret.ObjectData1 = System.IO.File.ReadAllBytes(circFile);
                    ret.Result = true;
                }
            }
            catch (Exception ex)
            {
                Logging.LogExceptionSetErrorMessage(log, ret, ex, "Unable to prepare file for viewing: {0}", ex.Message);
            }
            return ret;
        }

        //If topicSettings==null, then we assume we want the AES key for the circleAppID
        internal static string GetAESFileByTopicID(FendaDorHost host, TopicMergedSettings topicSettings)
        {
            string sFileName = "";
            if (topicSettings == null)
            {
                sFileName = GetCircleAESPathForCircleID(host.AppID);
            }
            else
            {

                if ((topicSettings.PublicSettings.IsDefaultChannel == true) || 
                        ((topicSettings.PublicSettings.IsPublicTopic == true) 
                        && (topicSettings.PublicSettings.Version > 0)))
                {
                    // default channel gets the circle key
                    // also if version > 0, this topic was originated elsewhere
                    // and we can't rename files when we receive a rename broadcast, which expects every circle folder
                    // to be named consistently if sent to all circles.....
                    sFileName = GetCircleAESPathForCircleID(host.AppID);
                }
                else
                {
                    // Any other topic uses topic.aes inside its own channel or circle folder as
                    // returned by the host.
                    sFileName = GetTopicAESFilePath(host.GetChannelOrCircleFolder(topicSettings.ID));
                }
            }
            return sFileName;
        }

        /// <summary>
        /// Resolves a topic ID to its key file path. Empty or null IDs fall through to the circle
        /// key. An ID with no merged settings, or whose settings are marked deleted, yields an
        /// empty string, which GetKeyAndIVForFile treats as a missing file because File.Exists
        /// returns false for an empty path.
        /// </summary>
        internal static string GetAESFileByTopicID(FendaDorHost host, string topicId)
        {
            string sFileName = string.Empty;

            TopicMergedSettings topicSettings = null;
            // topicSettings == null will get the circle's AES key
            if (topicId.IsNullEmpty())
            {
                // Only a true null is logged; an empty string goes to the circle key without a
                // warning.
                if (topicId == null)
                {
                    // null -> implicut circle
                    log.WarnFormat("{0} got null topicId",
                        EH.MethodName("GetAESFileByTopicID"));
                }
                sFileName = GetAESFileByTopicID(host, topicSettings);
            }
            else
            {
                topicSettings = host.GetMergedTopicByID(topicId);
                if (topicSettings != null)
                {
                    // A null IsDeleted counts as not deleted.
                    if (!topicSettings.PublicSettings.IsDeleted.NullSafeToBool(false))
                    {
                        //Don't want to call topic GetIsDeleted since we don't want resync call
                        //done for topic just because we are asking for local AES file somehwere
                        sFileName = GetAESFileByTopicID(host, topicSettings);
                    }
                }
                else
                {
                    // Unknown topic: sFileName stays empty and is returned as such.
                    log.ErrorFormat("{0} couldn't get the Topic Settings for ->{1}",
                        new System.Diagnostics.StackFrame().GetMethod().Name, topicId);
                }
            }
            return sFileName;
        }

        /// <summary>
        /// Circle key path: circle.aes inside the folder FendaDorConfig.FendaDorFolder returns for
        /// the given circle ID.
        /// </summary>
        internal static string GetCircleAESPathForCircleID(string circleID)
        {
            return System.IO.Path.Combine(FendaDorConfig.FendaDorFolder(circleID), "circle.aes");
        }

        /// <summary>
        /// Decrypts a message's markup, data and additional JSON in place with its channel's key
        /// and returns whether the message is now plain. Unencrypted messages return true
        /// untouched. A non-member, an unresolvable key path, a missing key file or any field that
        /// fails to decrypt returns false and leaves the message encrypted. Exceptions, such as
        /// malformed Base64 in a field, are logged and also yield false.
        /// </summary>
        internal static bool DecryptMessageWithUserID(FendaDorHost host,
            MessageWithUserID msg)
        {
            bool ret = false;
            try
            {
                if (!msg.Encrypted)
                {
                    ret = true;
                    return ret;
                }
                // Non-members get false even if a key file for the channel is still on disk.
                if (!host.SoMgr.IsCurrentMemberOfTopic(msg.ChannelID))
                {
                    return ret;
                }
                string channelID = msg.ChannelID;

                string aesFile = GetAESFileByTopicID(host, channelID);

                // An empty path (unknown or deleted topic) skips decryption and returns false.
                if (aesFile.NotNullEmpty())
                {
                    // A missing key file is logged at Info level only, and the method returns
                    // false.
                    if (!System.IO.File.Exists(aesFile))
                    {
                        EH.StdLog("Cannot decrypt message for channel no AES key. Not member or channel not replicated yet.",
                            log, PALogLevel.Info, null, false, 5,
                            ReflectionHelper.PrintNameVal(() => aesFile, false),
                            ReflectionHelper.PrintNameVal(() => channelID, false));
                        return ret;
                    }

                    // The fields are set only once all three are decrypted, so a failure leaves the
                    // message whole and still encrypted.
                    string decryptedMarkup = DecryptAESBase64ToString(aesFile, msg.MarkupText, host);
                    if (decryptedMarkup != null)
                    {
                        string decryptedBase64 = DecryptAESBase64ToString(aesFile, msg.Base64Data, host);
                        if (decryptedBase64 != null)
                        {
                            string decryptedAdditionalData = DecryptAESBase64ToString(aesFile, msg.AdditionalDataJson, host);
                            if (decryptedAdditionalData != null)
                            {
                                msg.MarkupText = decryptedMarkup;
                                msg.Base64Data = decryptedBase64;
                                msg.AdditionalDataJson = decryptedAdditionalData;
                                msg.Encrypted = false;
                                ret = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return ret;
        }

        /// <summary>
        /// Decrypts one file into another using both the key and the IV stored in the topic's key
        /// file. The key file is read here only to obtain the IV, then the IV-taking overload reads
        /// it again for the key. Returns false if the key file is missing or on any exception.
        /// </summary>
        internal static bool DecryptAESFileToFileEasyOnMemory(FendaDorHost host,
            string channelID, string fromFile, string toFile)
        {
            bool ret = false;
            try
            {
                byte[] Key, IV;
                string aesFile = GetAESFileByTopicID(host, channelID);
                ret = GetKeyAndIVForFile(aesFile, out Key, out IV);
                if (ret)
                    ret = DecryptAESFileToFileEasyOnMemory(host, channelID, fromFile, toFile, IV);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false),
                    ReflectionHelper.PrintNameVal(() => fromFile, false),
                    ReflectionHelper.PrintNameVal(() => toFile, false));
            }
            return ret;
        }

        /// <summary>
        /// Decrypts fromFile into toFile with the topic key and a caller-supplied IV; the IV stored
        /// in the key file is read but not used. The source is locked by a PaMutex named after
        /// fromFile for up to MUTEX_MEDIUM_WAIT. If that lock is not obtained, no decryption
        /// happens and a warning with the context string is logged.
        /// </summary>
        internal static bool DecryptAESFileToFileEasyOnMemory(FendaDorHost host, string channelID,
            string fromFile, string toFile, byte[] IV)
        {
            bool ret = false;
            try
            {
                byte[] Key, IVDontCare;
                string aesFile = GetAESFileByTopicID(host, channelID);
                // Context string appended to the failure logs below.
                string logData = "appid:" + host.AppID
                                + " topic:" + channelID
                                + " aesFile:" + aesFile
                                + " fromFile:" + fromFile
                                + " toFile:" + toFile;
                ret = GetKeyAndIVForFile(aesFile, out Key, out IVDontCare);
                if (ret)
                {
                    // Both this method and DecryptAESFileToByteArray lock a PaMutex built from the
                    // path they read, so their reads of the same file do not overlap.
                    using (PaMutex fileMutex = new PaMutex(fromFile, PaConstants.Threading.MUTEX_MEDIUM_WAIT, false))
                    {
                        if (fileMutex.OwnsMutex)
                        {
                            ret = prot3g.EncryptionCore.DecryptFileToFileEasyOnMemory(fromFile, toFile, Key, IV);
                            if (!ret)
                            {
                                log.ErrorFormat(EH.MethodName("DecryptAESFileToFileEasyOnMemory")
                                    + " failed to DecryptFileToFileEasyOnMemory ---- " + logData);
                            }
                        }
                        else
                        {
                            log.WarnFormat("{0} could not get a lock on =>{1}<= within {2} ms. The decryption operation has failed. #1072 Subsequent read requests should work. {3}",
                                new System.Diagnostics.StackFrame().GetMethod().Name,
                                fileMutex.MutexNameLegal,
                                fileMutex.TimeToWait.TotalMilliseconds,
                                logData);
                        }
                    }
                }
                else
                {
                    log.Error("Failed to GetKeyAndIVForFile => " + logData);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false),
                    ReflectionHelper.PrintNameVal(() => fromFile, false),
                    ReflectionHelper.PrintNameVal(() => toFile, false));
            }
            return ret;
        }

        /// <summary>
        /// Encrypts fromFile into toFile with the topic key and the given IV; the key file's own IV
        /// is discarded. No mutex is taken here. Returns false when the key file is missing, when
        /// EncryptionCore reports failure, or after logging an exception.
        /// </summary>
        internal static bool EncryptAESFileToFileEasyOnMemory(FendaDorHost host,
            string channelID, string fromFile, string toFile, byte[] IV)
        {
            try
            {
                byte[] Key, IVDontCare;
                string aesFile = GetAESFileByTopicID(host, channelID);
                var ret = GetKeyAndIVForFile(aesFile, out Key, out IVDontCare);
                if (!ret)
                {
                    return false;
                }
                return EncryptionCore.EncryptFileToFileEasyOnMemory(fromFile, toFile, Key, IV);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false),
                    ReflectionHelper.PrintNameVal(() => fromFile, false),
                    ReflectionHelper.PrintNameVal(() => toFile, false));
            }
            return false;
        }

        /// <summary>
        /// Takes the IV from the key file itself, matching the IV that the four-argument decrypt
        /// overload uses, so files written here can be read back there.
        /// </summary>
        internal static bool EncryptAESFileToFileEasyOnMemory(FendaDorHost host,
            string channelID, string fromFile, string toFile)
        {
            try
            {
                byte[] Key, IV;
                string aesFile = GetAESFileByTopicID(host, channelID);
                var ret = GetKeyAndIVForFile(aesFile, out Key, out IV);
                if (!ret)
                {
                    return false;
                }
                return EncryptAESFileToFileEasyOnMemory(host, channelID, fromFile, toFile, IV);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false),
                    ReflectionHelper.PrintNameVal(() => fromFile, false),
                    ReflectionHelper.PrintNameVal(() => toFile, false));
            }
            return false;
        }

        /// <summary>
        /// Base64-decodes strData, decrypts it with the key and IV from aesFile, and decodes the
        /// plaintext as UTF-8. Returns null when the key file is missing or decryption yields null.
        /// A null or malformed Base64 string makes Convert.FromBase64String throw, and that
        /// exception is not caught here.
        /// </summary>
        internal static string DecryptAESBase64ToString(string aesFile, string strData, FendaDorHost host)
        {
            byte[] decryptedBuf;
            byte[] encryptedBuf = Convert.FromBase64String(strData);
            decryptedBuf = DecryptAESBytesToBytes(aesFile, encryptedBuf, host);
            if (decryptedBuf == null)
            {
                EH.StdLog("Failed to decrypt buffer", log, PALogLevel.Error, null, true, null,
                    ReflectionHelper.PrintNameVal(() => strData, false),
                    ReflectionHelper.PrintNameVal(() => aesFile, false));
                return null;
            }

            return System.Text.Encoding.UTF8.GetString(decryptedBuf);
        }

        /// <summary>
        /// Resolves the channel's key file, then decrypts. It has no try/catch, so Base64 and
        /// decryption exceptions reach the caller.
        /// </summary>
        public static string DecryptWithAES(FendaDorHost host, string channelID, string strData)
        {
            string aesFile = GetAESFileByTopicID(host, channelID);
            return DecryptAESBase64ToString(aesFile, strData, host);
        }

        /// <summary>
        /// Inverse of DecryptWithAES: UTF-8 encodes strData, encrypts it with the key and IV from
        /// the channel's key file, and Base64-encodes the result. Returns null if the key file is
        /// missing, if EncryptionCore returns null, or after an exception is logged.
        /// </summary>
        public static string EncryptAESStringToBase64(FendaDorHost host, string channelID, string strData)
        {
            string encryptedData = null;

            try
            {
                byte[] Key, IV;
                string aesFile = GetAESFileByTopicID(host, channelID);
                var ret = GetKeyAndIVForFile(aesFile, out Key, out IV);

                if (ret)
                {
                    var dataToBeEncrypted = System.Text.Encoding.UTF8.GetBytes(strData);
                    var encryptedBuf = prot3g.EncryptionCore.Encrypt(dataToBeEncrypted, Key, IV, host);
                    if (encryptedBuf != null)
                    {
                        encryptedData = Convert.ToBase64String(encryptedBuf);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host.AppID, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false));
            }

            return encryptedData;
        }

        /// <summary>
        /// Fills ret for DecryptCircleFileToByteStream. Under the file-path mutex, EncryptionCore
        /// decrypts the whole file into memory and sets ret.Result, and only a successful result
        /// exposes the buffer in ObjectData1. A missing key file or a lock timeout leaves ret
        /// unchanged apart from the warning log. An exception forces Result false with a message
        /// naming the file.
        /// </summary>
        private static void DecryptAESFileToByteArray(dtoResult ret, FendaDorHost host,
            string channelID, string localBlobFullPath)
        {
            try
            {
                byte[] Key, IV;
                string aesFile = GetAESFileByTopicID(host, channelID);

                bool success = GetKeyAndIVForFile(aesFile, out Key, out IV);
                if (success)
                {
                    using (PaMutex fileMutex = new PaMutex(localBlobFullPath, PaConstants.Threading.MUTEX_MEDIUM_WAIT, false))
                    {
                        if (fileMutex.OwnsMutex)
                        {
                            byte[] decryptedBuf = null;
                            EncryptionCore.DecryptFileToByteArray(ret, localBlobFullPath, ref decryptedBuf, Key, IV);
                            if (ret.Result)
                            {
                                ret.ObjectData1 = decryptedBuf;
                            }
                        }
                        else
                        {
                            log.WarnFormat("{0} could not get a lock on =>{1}<= within {2} ms. The decryption operation has failed. #1072 Subsequent read requests should work.",
                                new System.Diagnostics.StackFrame().GetMethod().Name,
                                fileMutex.MutexNameLegal,
                                fileMutex.TimeToWait.TotalMilliseconds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => host, false),
                    ReflectionHelper.PrintNameVal(() => channelID, false),
                    ReflectionHelper.PrintNameVal(() => localBlobFullPath, false));
                ret.Result = false;
                ret.MessageText = string.Format("There was a problem decrypting the file '{0}'.", localBlobFullPath);
            }
        }

        /// <summary>
        /// Encrypts a buffer with the channel's key and IV, or returns null when the key file is
        /// missing; exceptions propagate to the caller.
        /// </summary>
        static byte[] EncryptAESBytesToBytes(FendaDorHost host, string channelID, byte[] Data)
        {
            byte[] Key, IV;
            string aesFile = GetAESFileByTopicID(host, channelID);
            bool success = GetKeyAndIVForFile(aesFile, out Key, out IV);
            if (!success) return null;
            else return prot3g.EncryptionCore.Encrypt(Data, Key, IV, host);
        }

        /// <summary>
        /// Takes an already resolved key file path rather than a topic ID. Returns null when the
        /// key file is missing, otherwise whatever EncryptionCore.Decrypt returns.
        /// </summary>
        static byte[] DecryptAESBytesToBytes(string aesFile, byte[] encryptedBuf, FendaDorHost host)
        {
            byte[] Key, IV;
            bool success = GetKeyAndIVForFile(aesFile, out Key, out IV);
            if (!success) return null;
            else return prot3g.EncryptionCore.Decrypt(encryptedBuf, Key, IV, host);
        }

        /// <summary>
        /// Loads a key file, unprotects it, and splits the plaintext: bytes 0–31 are the 32-byte
        /// AES-256 key and bytes 32–47 the 16-byte IV. For a 48-byte result that is all of it.
        /// Bytes past 47 are ignored, and a result shorter than 48 bytes makes BlockCopy throw.
        /// When the file does not exist, including for an empty path, it returns false with both
        /// outputs null.
        /// </summary>
        private static bool GetKeyAndIVForFile(string aesFile, out byte[] key, out byte[] iv)
        {
            bool ret = false;
            key = null;
            iv = null;
            if (System.IO.File.Exists(aesFile))
            {
                byte[] encryptedBytes = System.IO.File.ReadAllBytes(aesFile);
                // The data-protection type comes at runtime from
                // ClientShared.Instance.ProtectDataType, and a new instance is created on every
                // call.
                IProtectData protD = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
                byte[] result = protD.Unprotect(encryptedBytes);
                key = new byte[32];
                iv = new byte[16];
                System.Buffer.BlockCopy(result, 0, key, 0, 32);
                System.Buffer.BlockCopy(result, 32, iv, 0, 16);
                
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Builds the per-topic key path: topic.aes inside the given folder.
        /// </summary>
        private static string GetTopicAESFilePath(string aesFolder)
        {
            // this one is called on all platfors
            return System.IO.Path.Combine(aesFolder, "topic.aes");
        }

        /// <summary>
        /// Returns only the 32-byte key for a topic, discarding the IV, or null when no key file
        /// resolves or exists.
        /// </summary>
        internal static byte[] GetAESKeyForTopic(FendaDorHost host, string topicId)
        {
            byte[] Key, IV;
            string aesFile = GetAESFileByTopicID(host, topicId);
            if (GetKeyAndIVForFile(aesFile, out Key, out IV))
                return Key;
            else
                return null;
        }

    }
}
