/*
 * Event data carrying a release channel name for change notifications.
 */
using System;

namespace NorneVio
    {
    public class ReleaseChannelChangedEventArgs : EventArgs
        {
        public string                      ReleaseChannel { get; set; }
        }
    }
