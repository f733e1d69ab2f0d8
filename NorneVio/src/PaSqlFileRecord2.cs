/*
 * Maps a FileRecord to and from a row of the SQLite table PaSqlFileRecord2, keyed by FmapID.
 * SyncFileRecord copies a FileRecord and its owningFmapFilename into the row. EqualsFileRecord
 * reports whether the same values are already stored. ToFileRecord builds a new FileRecord from
 * the stored columns. The record's TopicID is kept in the ChannelID column.
 */
using System;
using SQLite;

namespace NorneVio
{
	[TableAttribute("PaSqlFileRecord2")]
	public class PaSqlFileRecord2
	{
		/// <summary>
		/// Returns false at the first differing field. Strings are compared ordinally and
		/// case-sensitively, and DateTime values by ticks only, ignoring Kind. OwnerID is not
		/// compared: SyncFileRecord derives it from owningFmapFilename, which is compared.
		/// </summary>
		internal bool EqualsFileRecord(FileRecord fileRec, string owningFmapFilename)
		{
			if (this.BaseRevisionID != fileRec.BaseRevisionID)
				return false;

			// Column name differs from the FileRecord property: ChannelID holds TopicID.
			if (this.ChannelID != fileRec.TopicID)
				return false;

			if (this.CloudFileName != fileRec.CloudFileName)
				return false;

			if (this.Encrypted != fileRec.Encrypted)
				return false;

			// Checked against the argument, not a FileRecord property, because the owning filename
			// is supplied separately by the caller.
			if (this.OwningFmapFilename != owningFmapFilename)
				return false;

			if (this.FileName != fileRec.FileName)
				return false;

			if (this.FileSize != fileRec.FileSize)
				return false;

			if (this.FmapID != fileRec.FmapID)
				return false;

			if (this.LastModTimeUTC != fileRec.LastModTimeUTC)
				return false;

			if (this.LocalFile_MD5 != fileRec.LocalFile_MD5)
				return false;

			if (this.LocalStoreAsCloudName != fileRec.LocalStoreAsCloudName)
				return false;

			if (this.Missing != fileRec.Missing)
				return false;

			if (this.RevisionComment != fileRec.RevisionComment)
				return false;

			if (this.RevisionDate != fileRec.RevisionDate)
				return false;

			if (this.RevisionNumber != fileRec.RevisionNumber)
				return false;

			if (this.ShowInDocuments != fileRec.ShowInDocuments)
				return false;

			if (this.Uploaded != fileRec.Uploaded)
				return false;

			if (this.UploadTimeUtc != fileRec.UploadTimeUtc)
				return false;

			if (this.UserCircleAttachment != fileRec.UserCircleAttachment)
				return false;

			return true;
		}

		/// <summary>
		/// Overwrites every column, including the FmapID primary key. Nothing is written to the
		/// database here, so the caller must save the row afterwards.
		/// </summary>
		internal void SyncFileRecord(FileRecord fileRec, string owningFmapFilename)
		{
			// OwnerID comes from the filename, not from fileRec.OwnerID.
			var ownerID = PaConverters.GetOwnerIdFromFmapFullPathOrFilename(owningFmapFilename);

			BaseRevisionID = fileRec.BaseRevisionID;
			ChannelID = fileRec.TopicID;
			CloudFileName = fileRec.CloudFileName;
			Encrypted = fileRec.Encrypted;
			OwningFmapFilename = owningFmapFilename;
			FileName = fileRec.FileName;
			FileSize = fileRec.FileSize;
			FmapID = fileRec.FmapID;
			LastModTimeUTC = fileRec.LastModTimeUTC;
			LocalFile_MD5 = fileRec.LocalFile_MD5;
			LocalStoreAsCloudName = fileRec.LocalStoreAsCloudName;
			Missing = fileRec.Missing;
			OwnerID = ownerID;
			RevisionComment = fileRec.RevisionComment;
			RevisionDate = fileRec.RevisionDate;
			RevisionNumber = fileRec.RevisionNumber;
			ShowInDocuments = fileRec.ShowInDocuments;
			Uploaded = fileRec.Uploaded;
			UploadTimeUtc = fileRec.UploadTimeUtc;
			UserCircleAttachment = fileRec.UserCircleAttachment;
		}

		/// <summary>
		/// Each call returns a new FileRecord, so changing it leaves this row untouched.
		/// </summary>
		internal FileRecord ToFileRecord()
		{
			var ret = new FileRecord();

			ret.BaseRevisionID = BaseRevisionID;
			ret.CloudFileName = CloudFileName;
			ret.Encrypted = Encrypted;
			ret.FileName = FileName;
			ret.FileSize = FileSize;
			ret.FmapID = FmapID;
			ret.LastModTimeUTC = LastModTimeUTC;
			ret.LocalFile_MD5 = LocalFile_MD5;
			ret.LocalStoreAsCloudName = LocalStoreAsCloudName;
			ret.Missing = Missing;
			ret.OwnerID = OwnerID;
			// Property names differ here: OwningFmapFilename fills OwningFileMapFileName.
			ret.OwningFileMapFileName = OwningFmapFilename;
			ret.RevisionComment = RevisionComment;
			ret.RevisionDate = RevisionDate;
			ret.RevisionNumber = RevisionNumber;
			ret.ShowInDocuments = ShowInDocuments;
			ret.TopicID = ChannelID;
			ret.Uploaded = Uploaded;
			ret.UploadTimeUtc = UploadTimeUtc;
			ret.UserCircleAttachment = UserCircleAttachment;

			return ret;
		}

		/// <summary>
		/// NOCASE collation makes SQLite treat IDs that differ only in letter case as one key,
		/// while EqualsFileRecord compares FmapID case-sensitively.
		/// </summary>
		[PrimaryKeyAttribute, CollationAttribute("NOCASE")]
		public string FmapID { get; set; } = string.Empty;
		public string OwningFmapFilename { get; set; } = string.Empty;

		public string FileName { get; set; } = string.Empty;
		public string ChannelID { get; set; } = string.Empty;
		public string CloudFileName { get; set; } = string.Empty;
		public string LocalFile_MD5 { get; set; } = string.Empty;
		public string RevisionComment { get; set; } = string.Empty;
		public string BaseRevisionID { get; set; } = string.Empty;
		public string OwnerID { get; set; } = string.Empty;
		public bool Encrypted { get; set; } = false;
		public bool Missing { get; set; } = false;
		public bool Uploaded { get; set; } = false;
		public bool ShowInDocuments { get; set; } = false;
		public bool UserCircleAttachment { get; set; } = false;
		public bool LocalStoreAsCloudName { get; set; } = false;
		public int RevisionNumber { get; set; } = 0;
		/// <summary>
		/// The default is int.MinValue widened to long, that is -2147483648, not 0 or
		/// long.MinValue.
		/// </summary>
		public long FileSize { get; set; } = int.MinValue;
		public DateTime UploadTimeUtc { get; set; } = DateTime.MinValue;
		public DateTime LastModTimeUTC { get; set; } = DateTime.MinValue;
		public DateTime RevisionDate { get; set; } = DateTime.MinValue;
	}
}
