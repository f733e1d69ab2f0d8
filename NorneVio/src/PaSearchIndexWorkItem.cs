using MessagesPCL;
using Newtonsoft.Json;
using System;

namespace NorneVio
{
    /// <summary>
    /// A 'work item' represents indexing work needed for one PVM file.
    /// It is recorded on Azure for future/arbitrary consumption by some app instance
    /// running  on behalf of our customer.  
    /// 
    /// Typically a search index work item is placed into the Azure queue when a new PVM file
    /// is uploaded. This will make the new PVM searchable on other devices of the customer.
    /// Another way a work item is created and uploaded is if the user causes a search index
    /// rebuild, i.e. general search index reset (not common).
    /// 
    /// After the work item is created is placed in the Azure 'dynamic queue' service. There
    /// is no further responsiblity for this work item on the other device. When the worker
    /// does read, process and complete the work item. A work item should have processing
    /// time well below 1 minute, per item.
    /// 
    /// A work item is TYPICALLY consumed by some app instance on a different device
    /// belonging to this customer - or another device of this user. However, our customer
    /// can request reindexing using a menu command.
    /// 
    /// The other device will
    /// pick up this item on initilization, if it was offline, or periodically to look for
    /// work to do for this customer.
    /// 
    /// This class is a simple PCL with no dependecies.
    /// </summary>
    public class PaSearchIndexWorkItem
    {
        //--------------------------------Fields-----------------------------
        public string AppId             = String.Empty;  //Not the masterprofileID - but another entity
        public string PvmFilePath       = string.Empty;
        /// <summary>
        /// Defaults to construction time in UTC, so a deserialized item keeps its stored time only
        /// if the serializer overwrites this field.
        /// </summary>
        public DateTime EnqueueTimeUTC  = DateTime.UtcNow;
        public string FmapFilePath      = string.Empty;
        public string MasterProfileID   = string.Empty;
        public string SharedSettingFilePath	= string.Empty;

        //--------------------------------Methods-----------------------------
        public PaSearchIndexWorkItem() { }
        /// <summary>
        /// Identity depends only on the two file paths; AppId, MasterProfileID and the enqueue time
        /// are ignored, so items for the same files compare equal.
        /// </summary>
        public String GetUniqueIdentifier()
        {
            // The paths are joined with no separator and a trailing space is added, so callers
            // comparing keys must build them the same way.
            return $"{PvmFilePath}{FmapFilePath} ";
        }

        /// <summary>
        /// Keeping with convention of other C# work items return summary/identification text.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Summary text for logs; MasterProfileID and SharedSettingFilePath are left out.
            return $"{GetType().Name} AppId:{AppId}  PvmFilePath:{PvmFilePath}  FmapFilePath:{FmapFilePath}  EnqueueTimeUTC:{EnqueueTimeUTC} ";
        }
    }
}
