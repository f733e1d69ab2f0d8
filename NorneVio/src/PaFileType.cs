namespace NorneVio
{
    /// <summary>
    /// Kind of an arriving file, from PaFileTypeUtil.GetPaFileType.
    /// </summary>
    public enum PaFileType
    {
        Other = 0,
        MasterProfile,
        Pvm,
        MpfNotifDismissals,
        SysFmap
    }
}
