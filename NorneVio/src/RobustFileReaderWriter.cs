using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using MessagesPCL;
using ProtoBuf;
using prot3g;

namespace NorneVio
{
    /// <summary>
    /// Reads and appends the PVM file of this device for a topic ({device}.pvm in the topic or circle
    /// folder). A PVM file is a run of records, each a 4-byte little-endian length followed by that
    /// many bytes of one protobuf-serialized SavedMessage; it is only ever appended to.
    /// </summary>
    public class RobustFileReaderWriter : IDisposable
    {
        private static IPALog m_log;
        private static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        string m_pvmFilePath = string.Empty;

        public RobustFileReaderWriter()
        {
        }

        /// <summary>
        /// Appends the message as one record in a single write, then lets the host's store read the
        /// new record. False when the file could not be written.
        /// </summary>
        public bool AppendSavedMessage(FendaDorHost host, string channelID, SavedMessage sm)
        {
            bool ret = false;
            try
            {
                m_pvmFilePath = PaConverters.GetMessageFilePathForUserTopic(host, FendaDorConfig.DeviceProfileID, channelID ?? string.Empty);

                byte[] payload;
                using (var ms = new MemoryStream())
                {
                    Serializer.Serialize(ms, sm);
                    payload = ms.ToArray();
                }
                byte[] record = new byte[4 + payload.Length];
                BinaryPrimitives.WriteInt32LittleEndian(record, payload.Length);
                Buffer.BlockCopy(payload, 0, record, 4, payload.Length);

                lock (LockObjectForPath.GetLockObjectForPath(m_pvmFilePath))
                {
                    Paths.EnsureFolderExistsForFile(m_pvmFilePath);
                    using (var fs = new FileStream(m_pvmFilePath, FileMode.Append, FileAccess.Write, FileShare.Read))
                    {
                        fs.Write(record, 0, record.Length);
                        fs.Flush(true);
                    }
                }
                ret = true;

                host.PaSql?.PrivateMessageFileArrived(m_pvmFilePath);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => channelID, false), ReflectionHelper.PrintNameVal(() => m_pvmFilePath, false));
            }
            return ret;
        }

        /// <summary>
        /// Path of the PVM file the last AppendSavedMessage wrote to.
        /// </summary>
        public string GetPvmFilePath()
        {
            return m_pvmFilePath;
        }

        /// <summary>
        /// Reads the whole records that start at position; position is moved past the last one read.
        /// An unfinished record at the end is left for the next read.
        /// </summary>
        internal static List<SavedMessage> ReadSavedMessages(string pvmFilePath, ref long position)
        {
            var ret = new List<SavedMessage>();
            using (var fs = new FileStream(pvmFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var br = new BinaryReader(fs))
            {
                fs.Seek(position, SeekOrigin.Begin);
                while (fs.Length - fs.Position >= 4)
                {
                    int length = br.ReadInt32();
                    if (length < 0 || fs.Length - fs.Position < length)
                        break;

                    using (var ms = new MemoryStream(br.ReadBytes(length)))
                    {
                        ret.Add(Serializer.Deserialize<SavedMessage>(ms));
                    }
                    position = fs.Position;
                }
            }
            return ret;
        }

        public void Dispose()
        {
        }
    }
}
