using prot3g;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NorneVio
{
    /// <summary>
    /// Represents an object that can be saved as a JSON string to a file.
    /// MUST set the JsonFilePath by the host application.
    /// Constructor can also do initialization here.
    /// </summary>
    [Serializable]
    public abstract class BasePersistedJson : IBasePersistedJson
    {
        private static IPALog m_log = null;
        private static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        [JsonIgnore]
        protected string JsonFileName = "";

        [JsonIgnore]
        protected string JsonFilePath = "";

        public BasePersistedJson()
        {
        }

        /// <summary>
        /// Loads a Json representation or creates a default instance and saves it.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T LoadJsonObject<T>() where T : IBasePersistedJson, new()
        {
            T settings = default(T);
            string jsonPath = string.Empty;

            try
            {
                // LoadOrNew replaces newT; this instance only supplies the path to load from.
                bool isLoaded = false;
                T newT = new T();
                jsonPath = newT.GetJsonFilePath();

                if(File.Exists(jsonPath))
                {
                    long fileSize = new FileInfo(jsonPath).Length;
                    if (fileSize == 0)
                    {
                        Console.WriteLine("************** EMPTY JSON FILE!!!!Will try using BAK file  " + jsonPath);
                        // Restores the last good copy over the empty file, since Save writes the
                        // same text to both files.
                        Paths.SafeCopy(Path.ChangeExtension(jsonPath, "bak"), jsonPath);
                    }
                }

                // The empty-file check runs first so that an empty file is replaced by its backup
                // before reading; otherwise it would be reset to defaults.
                settings = LoadOrNew<T>(ref isLoaded, ref newT, jsonPath);
            }
            catch (Exception ex)
            {
                // Any failure here returns default(T), which is null for reference types, so
                // callers must handle a null result.
                Console.WriteLine(ex.ToString());
            }
            return settings;
        }

        /// <summary>
        /// Loads the json string into the object or a new instance.
        /// Also handles the NULL return and validation of the settings file.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="loaded"></param>
        /// <param name="loadedObject"></param>
        /// <param name="jsonPath"></param>
        /// <returns></returns>
        static T LoadOrNew<T>(ref bool loaded, ref T loadedObject, string jsonPath)
            where T : IBasePersistedJson, new()
        {
          try
          {
            if (System.IO.File.Exists(jsonPath))
            {
              using (MethodLoggerX.Log("JSON DSER"))
              {
                var jsonStr = File.ReadAllText(jsonPath);
                log.Info($"{EH.MethodName("LoadOrNew")} done ReadAllText size {jsonStr.Length}");
                // A file holding only "null" deserializes to null and falls through to the
                // corrupt-file branch.
                loadedObject = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonStr);
                log.Info($"{EH.MethodName("LoadOrNew")} done Deser");
              }
              
              if (loadedObject != null)
              {
                // The path is marked JsonIgnore, so it is never restored from the file and must be
                // set again after deserializing.
                loadedObject.SetJsonFilePath(jsonPath);
                loaded = true;
              }
              else
                log.ErrorFormat("The JSON file is corrupt: {0}", jsonPath);
            }
            else
            {
              log.InfoFormat("The JSON file does not exist: {0}", jsonPath);
            }
          }
          catch (Exception ex)
          {
            // A read or parse failure is logged and handled like a corrupt file below.
            EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => jsonPath, false));
          }

          if (!loaded && File.Exists(jsonPath) && Path.GetExtension(jsonPath) != ".bak")
          {
            // A file that does not load is read from its backup, which keeps the last good save;
            // defaults are written below only when the backup does not load either.
            loadedObject = LoadOrNew(ref loaded, ref loadedObject, Path.ChangeExtension(jsonPath, "bak"));
            loadedObject.SetJsonFilePath(jsonPath);
          }

          if (!loaded)
          {
            log.InfoFormat("{0} was null, defaulting values.  {1}", new StackFrame().GetMethod().Name, jsonPath);
            loadedObject = new T();
            loadedObject.SetJsonFilePath(jsonPath);
            // Writing defaults here means the next load finds a valid file; if this save fails,
            // only the in-memory defaults are returned.
            loadedObject.Save();
          }

          return loadedObject;
        }

        /// <summary>
        /// Saves the object to the JSON file if it doesn't exist.
        /// WARN: can cause infinite loop if setters are in there.
        /// </summary>
        /// <returns></returns>
        public bool SaveIfNoExist()
        {
            bool result = false;

            try
            {
                bool saveIt = false;

                // The mutex covers the existence check and the save, which takes the same named
                // mutex again on this thread, so no other writer creates the file in between.
                using (new PaMutex(JsonFilePath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    Paths.EnsureFolderExistsForFile(JsonFilePath);

                    if (!File.Exists(JsonFilePath))
                    {
                        saveIt = true;
                    }

                    if (saveIt)
                        Save();
                }

                // True means no exception was thrown, even when nothing had to be saved.
                result = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => JsonFilePath, false));
            }

            return result;
        }

        /// <summary>
        /// Saves the object to the JSON file.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            bool result = false;

            try
            {
                using (new PaMutex(JsonFilePath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    var timer = new ElapsedTimer("saving " + Path.GetFileName(JsonFilePath));

                    // Serialized inside the mutex so that both files get the same text from one
                    // snapshot of this object.
                    var json_str = JsonConvert.SerializeObject(this, Formatting.Indented);

                    Paths.EnsureFolderExistsForFile(JsonFilePath);
                    File.WriteAllText(JsonFilePath, json_str);

                    log.DebugFormat("**** Saved {0} with {1} bytes", JsonFilePath, new FileInfo(JsonFilePath).Length.ToString());

                    var bakPath = Path.ChangeExtension(JsonFilePath, "bak");
                    // The backup is written only after the main file succeeds, so it keeps the
                    // previous good content if the main write throws.
                    File.WriteAllText(bakPath, json_str);
                }

                result = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => JsonFilePath, false));
            }

            return result;
        }

        public string GetJsonFilePath()
        {
            // An empty path is only logged, not rejected; callers still get the empty string back.
            if (JsonFilePath.IsNullEmpty())
            {
                EH.StdLog("JsonFilePath must be set by the host app", log);
            }
            return JsonFilePath;
        }

        /// <summary>
        /// Also, the JSON file name required to look it up again.
        /// </summary>
        /// <param name="path"></param>
        public virtual void SetJsonFilePath(string path)
        {
            JsonFilePath = path;
            // JsonFileName is kept in step with JsonFilePath; overrides should call this base
            // method to keep both set.
            JsonFileName = Path.GetFileName(path);
        }

    }
}
