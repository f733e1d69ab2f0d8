// The platform app's part, and no more: start the client, make (or find) a circle, add a topic,
// send two messages, print the history read back from the store, shut down.
using System;
using System.Collections.Generic;
using System.Linq;
using MessagesPCL;
using NorneVio;
using NorneVio.Platform;

class Program
{
    static int Main(string[] args)
    {
        // Without CIRCLE_SUPPORT_URL set, the client talks to a CircleSupport service on the local
        // machine at port 5089.
        string webService = Environment.GetEnvironmentVariable("CIRCLE_SUPPORT_URL") ?? "http://127.0.0.1:5089/CircleSupport.asmx";
        App.Start("nornevio-example", webService);
        BaseSimplePaLogger.m_paUserDesiredLogLevel = PALogLevel.Warn;
        try
        {
            // A circle stored by an earlier run is reused, so running the example again does not
            // create a new circle each time.
            FendaDorHost host = ClientShared.Instance.GetFendaDorHosts().FirstOrDefault();
            if (host != null)
            {
                Console.WriteLine("Found circle '{0}' from an earlier run", host.GetCircleName());
            }
            else
            {
                string token = ClientShared.Instance.m_webService.GenerateToken("testcustomer", "test-app-key");
                // The new host comes back through the out parameter. When creation fails, the
                // method returns exit code 1 before any topic is made.
                dtoResult created = FendaDorHost.CreateNewCircle("Example circle", "Made by the example", FendaDorConfig.DeviceProfileID, "testcustomer", token, out host);
                Console.WriteLine(created.Result ? "Created circle 'Example circle'" : "Could not create a circle: " + created.MessageText);
                if (!created.Result)
                    return 1;
            }

            // The time of day is part of the name, for example "Topic 14:05:09", so topics from
            // different runs can be told apart.
            TopicPublicSettings topic = host.TopicCreate("Topic " + DateTime.Now.ToString("HH:mm:ss"), "Example topic", FendaDorConfig.DeviceProfileID, true, (int)TopicType.NormalTopic, null);
            Console.WriteLine("Created topic {0}", topic.ID);
            host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "Hello from the example", topic.ID);
            host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "A second message", topic.ID);

            // Only MarkupText messages of the new topic are read back.
            List<MessageWithUserID> history = host.GetMessagesWithUserIdForObjectContext(topic.ID, new List<MessageTypes> { MessageTypes.MarkupText }, new ElapsedTimer("example"));
            Console.WriteLine("History of the topic, read back from the store:");
            foreach (var msg in history)
            {
                Console.WriteLine("  {0:u}  {1}", msg.MsgTime, msg.MarkupText);
            }
            // Exit code 0 means both sent messages were found in the stored history.
            return history.Count >= 2 ? 0 : 1;
        }
        finally
        {
            // This is in finally, so App.Stop runs on every return path, including the early
            // return 1 and an exception.
            App.Stop();
        }
    }
}
