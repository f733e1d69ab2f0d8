/*
 * Contract for pushing named objects out and receiving real-time messages through a NewMessage
 * callback that takes an object name and a JSON string; Initialize takes folder, user and circle
 * IDs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using NorneVio;

namespace MessagesPCL
{
    public delegate void NewMessage(string objName, string jsonObj);

    public interface IMessagePushPop
    {
        void Initialize(string appFolder, string userID, string circleID);
        void Shutdown();
        System.Threading.Tasks.Task PushObject(string objName, object serializableObject);
        void OnNewSubscriptionClientMessage(Object obj);
        void SetNewCloudRealTimeMessageCallback(NewMessage callback);
        /// <summary>
        /// A caller that omits iTimeout gets 15000; the result maps string keys to DateTime values.
        /// </summary>
        Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000);
        bool Online { get; set; }
        void SetPriority(SyncRelated.SyncPriority priority);
        bool CheckForNewMessage();
    }
}
