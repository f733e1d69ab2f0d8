/*
 * Flattens a topic's merged public and private settings into a serializable record for the UI
 * list. It HTML-escapes the name and description and resolves the creator's display name through
 * the host's peer cache. Unread, message and member counts and the creator flag are left at zero
 * or false for higher levels to fill in.
 */
using System;

namespace NorneVio
{
    [Serializable()]
    public class TopicForJS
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

        public string DisplayName;
        public string Description;
        public string TopicID;
        public bool IsPublicTopic;
        public bool IsDefaultChannel;
        public int UnreadCount;
        public int MsgCount;
        public bool IsCurrentUserCreator;
        public int MemberCount;
        public string DateCreated;
        public string CreatedByUsername;
        public string AdditionalDataJson;
        // add anything you want to display when rendering the list box

        public TopicForJS(TopicMergedSettings settings, FendaDorHost host)
        {
            // A missing private part is replaced with a blank one named "<loading>", so the name,
            // description and creation-date reads below do not hit null; this writes into the
            // caller's settings object.
            if (settings.PrivateSettings == null)
            {
                settings.PrivateSettings = TopicPrivateSettings.GetBlank();
                settings.PrivateSettings.Name = "<loading>";
            }

            TopicID = settings.PublicSettings.ID;
            DisplayName = settings.PrivateSettings.Name.EscapeHtml();
            // Unset nullable flags read as false.
            IsPublicTopic = settings.PublicSettings.IsPublicTopic.NullSafeToBool();
            Description = settings.PrivateSettings.Description.EscapeHtml();
            IsDefaultChannel = settings.PublicSettings.IsDefaultChannel.NullSafeToBool();
            // do not seem to have any of these, so will have to calc later at higher levels

            UnreadCount = 0;
            MsgCount = 0;
            IsCurrentUserCreator = false;
            MemberCount = 0;
            DateCreated = string.Empty;
            // ToLongDateString uses the current culture's long date pattern, so the text depends
            // on the machine's regional settings.
            DateCreated = settings.PrivateSettings.TopicCreateDateUtc.ToLongDateString();
            CreatedByUsername = GetDisplayName(settings, host);

            AdditionalDataJson = settings.PublicSettings.AdditionalDataJson;
        }

        static string GetDisplayName(TopicMergedSettings settings, FendaDorHost host)
        {
            // Starts from UNNAMED and replaces it only when the peer cache has a master profile
            // for the creator's ID; a missing profile or any exception leaves UNNAMED.
            string username = PaConstants.Client.UNNAMED;
            try
            {
                MasterProfileSettings mp = host.PeerCache.GetMasterProfileForDeviceID(settings.PublicSettings.CreatorID);
                if (mp != null)
                {
                    username = mp.MasterProfileDisplayName;
                }
                else
                {
                    // the creator's MPF may not be replicated yet when a circle is first joined
                    EH.StdLog("Could not get MPF, possibly initial join of circle and MPF not replicated yet?", log, PALogLevel.Info, null, false, null, ReflectionHelper.PrintNameVal(() => host.AppID));
                }
            } catch(Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return username;
        }

        public override string ToString()
        {
            return string.Format("{0} : {1}", TopicID, DisplayName);
        }
    }

}
