/*
 * Data records for devices: DeviceProfileInfo describes one device in a profile and can report the
 * platform this process runs on, while DeviceKeysManage pairs a topic and a device with an
 * encrypted key and an action.
 */
using System;
namespace NorneVio
{
	[Serializable]
	public class DeviceProfileInfo
	{
		IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		public string DeviceProfileID = string.Empty;
		public string DeviceName = string.Empty;
		/// <summary>
		/// A new record reports Windows and an indeterminate join status until the caller sets real
		/// values.
		/// </summary>
		public MessagesPCL.DevicePlatform Platform = MessagesPCL.DevicePlatform.PLATFORM_WINDOWS;
		public MemberJoinStatus DeviceJoinStatus = MemberJoinStatus.Member_Indeterminate;

		public static MessagesPCL.DevicePlatform GetDevicePlatform()
		{
			// Reads the platform from the shared client's platform handler, so
			// ClientShared.Instance must be set up before this is called.
			return ClientShared.Instance.PlatformSpecificHandler.GetPlatform();
		}

		public override string ToString()
		{
			return string.Format("{0} DeviceProfileID:{1} DeviceName:{2} Platform:{3} DeviceJoinStatus:{4}", this.GetType().Name, DeviceProfileID, DeviceName, Platform, DeviceJoinStatus);
		}


	}

	public class DeviceKeysManage
	{
		public string TopicID = string.Empty;
		public string DeviceID = string.Empty;
		public string EncryptedDeviceKey = string.Empty;
		public MemberManageAction Action = MemberManageAction.NONE;
	}	
}
