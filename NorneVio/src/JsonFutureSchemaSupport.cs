using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorneVio
{
    // this class exists to create a history of records as new properties are added to already-serialized objects
    // this wrapper back-fills newly generated serialized objects with any stuff the soon-to-be-dumped schema has,
    // as this object is soon to be replaced, say by a newer version of an app, but that other app already has content in its records
    public class SpecialCommandInfo
    {

        public bool DidProcess = false;
        public string EndUserMessage = string.Empty;
    }
    /// <summary>
    /// Merges properties found only in an older serialized copy of a record back into a newer
    /// serialization, so fields that current code does not know about survive a rewrite.
    /// </summary>
    public class JsonFutureSchemaSupport
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();

                return m_log;
            }
        }

        private List<string> m_pureDataNodes = new List<string>();
        private List<Tuple<string,string>> m_jRegisteredArrayKeys = new List<Tuple<string,string>>();
        private List<string> m_PropertyPrefixNamesToIgnore = new List<string>();


        /// <summary>
        /// Pure data nodes are nested objects whose own missing keys are not merged back, though
        /// their children are still visited. Registered array keys pair an array property name with
        /// the item property used to match elements on both sides. Any key starting with one of the
        /// prefix exclusions is never restored.
        /// </summary>
        public JsonFutureSchemaSupport(List<string> pureDataNodes, List<Tuple<string,string>> jRegisteredArrayKeys, List<string> prefixExclusions)
        {
            m_pureDataNodes = pureDataNodes;
            m_jRegisteredArrayKeys = jRegisteredArrayKeys;
            m_PropertyPrefixNamesToIgnore = prefixExclusions;
        }

        /// <summary>
        /// Returns false and leaves joOut null if either string fails to parse or the merge throws.
        /// On success joOut is the modified JObject with the restored nodes, not a string.
        /// </summary>
        public bool RestoreJsonBitsWeDontKnowAbout(string jsonOriginalBeforeIUpdatedIt, string jsonWithStuffMissingBecauseISerializedItWithOldCode, out object joOut)
        {
            bool bRet = false;

            joOut = null;
            JObject jComplete;
            JObject jModified;

            try
            {
                jComplete = JObject.Parse(jsonOriginalBeforeIUpdatedIt);
                jModified = JObject.Parse(jsonWithStuffMissingBecauseISerializedItWithOldCode);

                // The top level is always merged, whatever the pure data node list holds.
                SyncMissingSchemaElements(jComplete, jModified, true);

                joOut = jModified;
                bRet = true;
            }
            catch(Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal( () => jsonOriginalBeforeIUpdatedIt ), ReflectionHelper.PrintNameVal( () => jsonWithStuffMissingBecauseISerializedItWithOldCode ));
            }

            return bRet;
        }

        private void SyncMissingSchemaElements(JObject jOri, JObject jMod, bool doMergeThisLevel)
        {
            // Names are taken before the loop, so keys added to jMod during this pass do not
            // change which branch later keys take.
            List<string> modPropNames = jMod.Properties().Select(p => p.Name).ToList();

            // loop through complete newtonsoft json object
            foreach (var kvOri in jOri)
            {
                if (modPropNames.Contains(kvOri.Key))
                {
                    ProcessBothSidesExist(jMod, kvOri);
                }
                else
                {
                    // the "missing" side did not have this key in it
                    if (doMergeThisLevel)
                    {
                        bool bIgnore = false;
                        // The loop keeps going after a match, so a key that matches several
                        // prefixes is logged once per match, but it is still skipped only once.
                        foreach (string ignoreme in m_PropertyPrefixNamesToIgnore)
                        {
                            if (kvOri.Key.StartsWith(ignoreme))
                            {

                                bIgnore = true;
                                EH.LogOnce(log, 5, false, PALogLevel.Info, "{0} is ignoring node {1} due to prefix exclusion", new StackFrame().GetMethod().Name, kvOri.Key);
                            }
                        }
                        if (!bIgnore)
                        { 
                            log.InfoFormat("{0} merging back in missing node {1}", new StackFrame().GetMethod().Name, kvOri.Key);
                            // The original token is assigned across as it is, so the whole missing
                            // subtree is restored in one step.
                            jMod[kvOri.Key] = kvOri.Value;
                        }
                    }
                }

            } // bigjobject loop
        }

        /// <summary>
        /// Arrays are matched element by element. Objects recurse, with the merge flag off under
        /// pure data nodes. Plain values are left as the modified side has them, so newer values
        /// win.
        /// </summary>
        private void ProcessBothSidesExist(JObject jMod, KeyValuePair<string, JToken> kvOri)
        {
            string oriKey = string.Empty;
            try
            { 
                // if we get to here: both sides have this key, so process the individual instance of it

                oriKey = kvOri.Key;

                if (kvOri.Value is JArray)
                {
                    foreach (var kvOriArrayItem in (JArray)kvOri.Value)
                    {
                        // The first element that is not an object ends the scan of the whole
                        // array, as does the first element that has no registered key.
                        if (kvOriArrayItem is JObject)
                        {
                            if (! ProcessJObject(kvOriArrayItem, kvOri, jMod) )
                                break;
                        }
                        else
                        {
                            log.DebugFormat("JArray element for {0} is not JObject, bugging out", kvOri.Key);
                            break;
                        }
                    }
                    
                    // we don't merge a JArray, we process the contents within
                    log.DebugFormat("value is JArray for key {0}", kvOri.Key);
                }
                else if (kvOri.Value is JObject)
                {
                    // recurse into sub-node
                    bool ignoreThisLevel = m_pureDataNodes.Contains(kvOri.Key);                    
                    // This cast throws if the modified side holds a non-object under the same key.
                    // The catch below logs it, and the sibling keys of the caller are still
                    // processed.
                    SyncMissingSchemaElements((JObject)kvOri.Value, (JObject)jMod[kvOri.Key], !ignoreThisLevel);
                }
                else if (kvOri.Value is JValue)
                {
                    // stop recursing, stop rifling through value collection
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal( () => oriKey ) );
            }
        }

        /// <summary>
        /// Finds the item in the modified array that matches the original array item by its registered key property,
        /// and syncs the missing schema elements into it.
        /// Sister function to SyncMissingSchemaElements(JObject jOri, JObject jMod, bool doMergeThisLevel)
        /// </summary>
        /// <param name="kvOriArrayItem"></param>
        /// <param name="kvOri"></param>
        /// <param name="jMod"></param>
        private bool ProcessJObject(JToken kvOriArrayItem, KeyValuePair<string, JToken> kvOri, JObject jMod)
        {
            bool bRet = true;
            string oriKey = string.Empty;

            try
            {
                oriKey = kvOri.Key;

                JObject o = (JObject)kvOriArrayItem;
                string keyName = m_jRegisteredArrayKeys.Where(qry => qry.Item1 == kvOri.Key).Select(qry => qry.Item2).FirstOrDefault();
                if (keyName == null)
                {
                    string keyNotFound = kvOri.Key;
                    EH.StdLog("dev did not register this obj graph array - we need to know how to match items on both sides, so need to know key property", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal( () => keyNotFound ));
                    bRet = false;
                }
                else
                {
                    JToken oriVal = o[keyName];

                    foreach (JToken modObj in (JArray)jMod[kvOri.Key])
                    {
                        foreach (var kvMod in ((JObject)modObj))
                        {
                            if (kvMod.Key == keyName)
                            {
                                // Keys are compared by their string form, so 5 and "5" count as a
                                // match. If several modified items share the key, each of them is
                                // synced, because the break only leaves the inner property loop.
                                if (kvMod.Value.ToString() == oriVal.ToString())
                                {
                                    SyncMissingSchemaElements((JObject)kvOriArrayItem, (JObject)modObj, true);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            catch(Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal( () => oriKey ) );
            }

            return bRet;

        }
    } // JSON class
} // PAClient namespace
