/*
 * SQLite row recording, per SysFilename, the MD5 on disk, at last processing and at last full
 * sync, plus timestamps.
 */
using System;
using SQLite;

namespace NorneVio
{
	[TableAttribute("SysfileProcessedInfo")]
	public class SysfileProcessedInfo
	{
		/// <summary>
		/// NOCASE collation: names differing only in case share one row.
		/// </summary>
		[PrimaryKeyAttribute, CollationAttribute("NOCASE")]
		public string SysFilename { get; set; } = string.Empty;
		public string MD5WhenLastProcessedToSqlite { get; set; } = string.Empty;
		public string MD5WhenContentsLastFullySynced { get; set; } = string.Empty;
		public string MD5OnDisk { get; set; } = string.Empty;
		public DateTime LastModTimeUTC { get; set; } = DateTime.MinValue;
		public DateTime CreateTimeUTC { get; set; } = DateTime.MinValue;
	}
}
