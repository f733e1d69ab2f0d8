/*
 * Describes one file by its ID, path, name forms, keywords and description, with a short summary
 * for logging.
 */
using System;

namespace NorneVio
{
	[Serializable]
	public class FileMetadata
	{
		public string FmapID = string.Empty;
		public string FileFullPath = string.Empty;
		public string Keywords = string.Empty;
		public string Description = string.Empty;
		public string FileNameOnly = string.Empty;
		public string FileNameWithoutExtension = string.Empty;
		public string KeyForSavedInfo = string.Empty;
		/// <summary>
		/// The summary leaves out the full path and KeyForSavedInfo.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[FileMetadata FmapID:{0} FileNameOnly:{1} keywords:{2} description:{3}]", FmapID, FileNameOnly, Keywords, Description);
		}
	}
}
