namespace NorneVio
{
	/// <summary>
	/// Kind of job kept in ClientSettings.QueuedCloudUpdates until the cloud update succeeds.
	/// </summary>
	public enum QueuedCloudUpdateJobType
	{
		QCUJT_Unknown = 0,
		QCUJT_MarkInviteCompleted = 1,
	}
}
