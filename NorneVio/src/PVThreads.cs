/*
 * Lists and creates discussion threads for a topic. Each thread is stored as a ThreadNewThread
 * message and wrapped in a PVThread.
 */
using MessagesPCL;
using NorneVio;
using System.Collections.Generic;

namespace NorneVio
{
    public class PVThreads
    {
        public static List<PVThread> GetThreadsOnTopic(FendaDorHost host, string topicId)
        {
            List<PVThread> ret = new List<PVThread>();
            ElapsedTimer pageTimer = new ElapsedTimer(EH.MethodName("GetThreadsOnTopic"));
            List<MessageTypes> threadTypes = new List<MessageTypes>() { MessageTypes.ThreadNewThread };
            List <MessageWithUserID> threads = host.GetMessagesWithUserIdForObjectContext(topicId, threadTypes, pageTimer);
            foreach (MessageWithUserID msg in threads)
            {
                msg.AppID = host.AppID;
                PVThread t = new PVThread(host, topicId, msg);
                // Threads load one at a time, so each thread costs two more message lookups: one
                // for its messages and one for its follower changes.
                t.LoadItUp();
                ret.Add(t);
            }
            return ret;
        }

        public static PVThread NewThread(FendaDorHost host, string topicId, string threadTitle)
        {
            MessageWithUserID m = host.SaveMessageSendEncrypted(MessageTypes.ThreadNewThread, MessageSubTypes.Threads, threadTitle, topicId);
            m.AppID = host.AppID;
            // The new thread is not loaded, so Messages and Followers stay null until LoadItUp is
            // called.
            return new PVThread(host, topicId, m);
        }
    }
}
