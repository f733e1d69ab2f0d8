/*
 * Describes a file by its repository-relative name, last write time and size, and serializes these
 * three with protobuf-net; ContentMD5 and ETag carry no ProtoMember, so they are not serialized.
 * Equality and hashing use only the name (ignoring case), the time truncated to seconds, and the
 * size.
 */
using System;
using ProtoBuf;

namespace MessagesPCL
{
    [ProtoContract]
    public class FileDetails
    {
        /// <summary>
        /// Name of the file relative to the repository root
        /// </summary>
        [ProtoMember(1)]
        public string FileName { set; get; }

        /// <summary>
        /// Holds DateTime.ToBinary output, which keeps the DateTime Kind along with the ticks.
        /// </summary>
        [ProtoMember(2)]
        public long _lastWriteUTC { set; get; }

        /// <summary>
        /// Last write time of the file in UTC
        /// </summary>
        public DateTime LastWriteUTC {
            set { _lastWriteUTC = value.ToBinary(); }
            get
            {
                var temp = DateTime.FromBinary(_lastWriteUTC);
                // Drops sub-second ticks, so 12:00:00.750 reads back as 12:00:00 and times within
                // the same second compare equal; the rebuilt value has Kind Unspecified.
                return new DateTime(
                    temp.Year, temp.Month, temp.Day,
                    temp.Hour, temp.Minute, temp.Second
                );
            }
        }

        /// <summary>
        /// Size of the file in bytes
        /// </summary>
        [ProtoMember(3)]
        public long FileSize { set; get; }

        /// <summary>
        /// MD5 digest
        /// </summary>
        public string ContentMD5 = string.Empty;

        /// <summary>
        /// Entity Tag
        /// </summary>
        public string ETag = string.Empty;

        public FileDetails()
        {
        }

        public override int GetHashCode()
        {
            // Hashes the name case-insensitively to agree with Equals; a null name hashes as
            // empty.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FileName ?? string.Empty) ^ LastWriteUTC.GetHashCode() ^ FileSize.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var fd = obj as FileDetails;
            if (fd == null)
                return false;

            if (string.Compare(FileName, fd.FileName, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            if (LastWriteUTC!=fd.LastWriteUTC)
                return false;
            if (FileSize!=fd.FileSize)
                return false;
            return true;
        }

        [ProtoAfterDeserialization]
        public void Normalize()
        {
            // Runs after protobuf deserialization, turning "dir\a.txt" into "dir/a.txt".
            this.FileName=this.FileName.Replace ('\\', '/');
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", FileName, LastWriteUTC.ToString());
        }
    }
}
