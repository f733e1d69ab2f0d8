namespace NorneVio
{
    /// <summary>
    /// A settings object saved as JSON at a path it is told (BasePersistedJson, LoadJsonObject).
    /// </summary>
    public interface IBasePersistedJson
    {
        string GetJsonFilePath();
        void SetJsonFilePath(string path);
        bool Save();
    }
}
