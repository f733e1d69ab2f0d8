/*
 * Holds one page of chat entries and a flag telling whether more pages exist; marked Serializable.
 */
using System;
using Microsoft.WindowsAzure.Storage.Blob;
using NorneVio;
using System.Collections.Generic;
using MessagesPCL;

namespace NorneVio
{
    [Serializable]
    public class PagedChatEntriesForJS
    {
        public List<ChatEntryForJS> Messages = new List<ChatEntryForJS>();
        public bool MorePagesAvailable = false;
    }
} // end of namespace
