using System;

namespace NorneVio
{
  /// <summary>
  /// Fields shared by the notification hub's records (dismissals, mobile push work items). Records
  /// are keyed by psnhubr_NotificationID, which is the source message ID of the notification.
  /// </summary>
  [Serializable]
  public class NotificationHubBaseRecord
  {
    public string psnhubr_NotificationID { get; set; }          // source message ID ... persist
    public string psnhubr_AppID { get; set; }                   // circle the notification came from ... persist
    public bool psnhubr_NeedsCloudUpSync { get; set; }          // true until the record has been written to the shared file ... persist
    public DateTime psnhubr_SourceCreateDateUTC { get; set; }   // when the record was made; grooming ages records by it ... persist

    public NotificationHubBaseRecord()
    {
      psnhubr_NotificationID = string.Empty;
      psnhubr_AppID = string.Empty;
      psnhubr_NeedsCloudUpSync = false;
      psnhubr_SourceCreateDateUTC = DateTime.MinValue;
    }
  }
}
