/*
 * Event data pairing a startup status value with free-form detail text.
 */
using System;

namespace NorneVio
    {
    public class StartupEventArgs : EventArgs
        { 
        public StartupEvents                Status { get; set; }

        public string                      Details  { get; set; }
        }
    }
