/*
 * Keeps an in-memory model of a project-management board, made of lists that hold items and
 * followers, in step with the messages that record every change to it. Each create, rename, move,
 * reorder, follow or delete goes out through the host's SaveMessageSendEncrypted under the PJM
 * subtype, and the matching in-memory collection is changed next to it. New boards and lists load
 * the message returned by that call through LoadFromMsg and take its MsgID as their own ID, so
 * later edits, moves and deletes can refer to it. Objects rebuilt from received messages read the
 * same fields back. Most methods catch and log exceptions instead of passing them on. The file
 * also holds a task-start helper, an unread-count record and the set of message types that belong
 * to boards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorneVio
{
    public class PaTaskFactory : TaskFactory
    {
        /// <summary>
        /// Runs the action on the default thread-pool scheduler with no cancellation, and denies
        /// attaching child tasks, so tasks started inside the action don't make this task wait for
        /// them.
        /// </summary>
        public static Task StartNew(Action action)
        {
            return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }

        /// <summary>
        /// Passes the token and creation options to Task.Factory.StartNew but always uses the
        /// default scheduler, whatever scheduler the caller is running on.
        /// </summary>
        public static Task StartNew(Action action, object state, CancellationToken cancellationToken, TaskCreationOptions creationOptions)
        {
            return Task.Factory.StartNew(action, cancellationToken, creationOptions, TaskScheduler.Default);
        }
    }

    public class UnreadCount
    {
        public string ScopeID { get; set; }
        public int TotalMessages { get; set; }
        public DateTime LastReadTime { get; set; }

        public int MessagesUnread { get; set; }

        /// <summary>
        /// Starts with zero totals, an empty scope and DateTime.MinValue as the last-read time, so
        /// a message with any real timestamp counts as newer than that last read.
        /// </summary>
        public UnreadCount()
        {
            TotalMessages = 0;
            MessagesUnread = 0;
            LastReadTime = DateTime.MinValue;
            ScopeID = String.Empty;
        }
    }

    //--------------------------------------------------
    public class BoardConstants
    {

        /// <summary>
        /// Message types that belong to project-management boards; the deletion type is in the set
        /// because board, list, item and follower removals are all sent as deletions.
        /// </summary>
        public static List<MessagesPCL.MessageTypes> ProjectManagementMessageTypes = new List<MessagesPCL.MessageTypes>
        {
            MessagesPCL.MessageTypes.MessageDeleted, // 5003

            // To make message lists support ProjectManagement, we need a top most topic message, the Board!
            MessagesPCL.MessageTypes.PJMBoard,                          // 2200
            MessagesPCL.MessageTypes.PJMList,                           // 2201
            MessagesPCL.MessageTypes.PJMItem,                           // 2202
            MessagesPCL.MessageTypes.PJMComment,                        // 2203
            MessagesPCL.MessageTypes.PJMChecklist,                      // 2204
            MessagesPCL.MessageTypes.PJMChecklistItem,                  // 2205

            MessagesPCL.MessageTypes.PJMChecked,                        // 2206
            MessagesPCL.MessageTypes.PJMUnchecked,                      // 2207
            MessagesPCL.MessageTypes.PJMItemFollowerAdd,                // 2208
            MessagesPCL.MessageTypes.PJMItemFollowerRemove,             // 2209
            MessagesPCL.MessageTypes.PJMListFollowerAdd,                // 2210
            MessagesPCL.MessageTypes.PJMListFollowerRemove,             // 2211

            MessagesPCL.MessageTypes.PJMBoardFollowerAdd,               // 2212
            MessagesPCL.MessageTypes.PJMBoardFollowerRemove,            // 2213
            MessagesPCL.MessageTypes.PJMMoveItem,                       // 2214
            MessagesPCL.MessageTypes.PJMMoveList,                       // 2215

            MessagesPCL.MessageTypes.PJMRearrangeItem,                  // 2216
            MessagesPCL.MessageTypes.PJMRearrangeCheckListItem,         // 2217

            MessagesPCL.MessageTypes.PJMRearrangeList,                  // 2218
        };


        /// <summary>
        /// Does a linear Contains over ProjectManagementMessageTypes, so it is true for the
        /// deletion type as well as for every PJM type in the set.
        /// </summary>
        public static bool IsQAMsg(MessagesPCL.MessageTypes mt)
        {
            return BoardConstants.ProjectManagementMessageTypes.Contains(mt);
        }
    }

    /**
     * BaseMsgWithHostAndTopic is the common base class for Messages containing a host and an "TopicID".
     */

    public class BaseMsgWithHostAndTopic : BaseMsgForWrapper
    {
        /// <summary>
        /// Host through which the derived types send their messages and reach the peer cache.
        /// </summary>
        protected FendaDorHost m_host;

        /// <summary>
        /// Channel the messages are sent on; it is set once in the constructor and is read-only
        /// after that.
        /// </summary>
        public string TopicID { get; private set; }

        public BaseMsgWithHostAndTopic(FendaDorHost host, string topicID)
        {
            m_host = host;
            TopicID = topicID;
        }
    }


    /**
     * The Design is as follows:
     * An Board is a (super) topic, and every board must have a "Board Topic/MessageMessage" (i.e. PJMBoard)
     *      - Each Board has additional topics called "list", there must be at least one of each kind ("PJMList") 
     *      - Each list contains (topic) items, there is one documents for each kind ("PJMItem") 
     *      - The items contain a TopicID pointing to a ManagementMessages list including all document and workflow related stuff
     */
    public class ProjectMgtBoard : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// Shared by all boards and created on first use by the log property.
        /// </summary>
        static IPALog m_log;
        string m_boardID;
        string m_title;

        List<ProjectMgtList> m_list;
        List<ProjectMgtFollower> m_followers;

        static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("");  return m_log; } }

        public string BoardID { get { return m_boardID; } }

        public string Title { get { return m_title; } set { m_title = value; } }

        public List<ProjectMgtList> Lists { get { return m_list; } }
        public List<ProjectMgtFollower> Followers { get { return m_followers; } }

        /// <summary>
        /// Compares each follower's FollowerID with the current user's MasterProfileID using
        /// ordinary case-sensitive string equality, stops at the first match, and is false when
        /// there are no followers.
        /// </summary>
        public bool IsFollowing
        {
            get
            {
                var pm = m_host.PeerCache.GetMasterProfileCurrentUser();
                foreach (var fo in m_followers)
                {
                    if (fo.FollowerID == pm.MasterProfileID)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Creates a new board by sending a board message with the title as its text, then loads
        /// the returned message so that its MsgID becomes BoardID. The collections are created
        /// before the send, so they exist even if the send throws and only gets logged.
        /// </summary>
        public ProjectMgtBoard(FendaDorHost host, string topicID, string title) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_title = title;
                    m_list = new List<ProjectMgtList>();
                    m_followers = new List<ProjectMgtFollower>();

                    var msg = m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMBoard, MessagesPCL.MessageSubTypes.PJM, m_title, topicID, "", "", "", "", true);
                    LoadFromMsg(msg);
                    m_boardID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds a board from a received message: the channel becomes TopicID, MsgID becomes
        /// BoardID and MarkupText becomes the title. No message is sent.
        /// </summary>
        public ProjectMgtBoard(FendaDorHost host, MessagesPCL.MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_list = new List<ProjectMgtList>();
                    m_followers = new List<ProjectMgtFollower>();
                    LoadFromMsg(msg);
                    m_boardID = MsgID;
                    m_title = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Copies only the title from the other board; lists and followers stay as they are.
        /// </summary>
        public void Refresh(ProjectMgtBoard brd) 
        {

            m_title = brd.Title;

        }

        /// <summary>
        /// Not wrapped in try, so a failing send reaches the caller after the local title has
        /// already changed. The edit message names the board ID as the message being edited.
        /// </summary>
        public void SetTitle(string newTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                m_title = newTitle;
                m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageMarkupTextEdited, MessagesPCL.MessageSubTypes.PJM, newTitle, TopicID, m_boardID, "", "", "", true);
            }
        }

        /// <summary>
        /// The new list sends its own message while it is being built, and that message carries
        /// this board's ID. The list is added here only after that succeeds.
        /// </summary>
        public ProjectMgtList AddList(string listTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var s = new ProjectMgtList(m_host, TopicID, m_boardID, listTitle);
                    // A list whose message was not saved has no ID and is not added.
                    if (s.ListID.IsNullEmpty()) return null;
                    AddList(s);
                    return s;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a follower record of the board-follow type for the current user and adds it with
        /// AddFollower, which does not check for an existing entry.
        /// </summary>
        public void AddCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var pm = m_host.PeerCache.GetMasterProfileCurrentUser();
                    var s = new ProjectMgtFollower(m_host, TopicID, m_boardID, pm.MasterProfileID, MessagesPCL.MessageTypes.PJMBoardFollowerAdd);
                    AddFollower(s);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Changes only the local list and sends nothing; the same follower can be added more than
        /// once.
        /// </summary>
        public void AddFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers.Add(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Sends a deletion for the follower's own message first, then drops every entry with the
        /// same FollowerID, ignoring case, so duplicates go too. If the send throws, the local list
        /// is left as it was.
        /// </summary>
        public void RemoveFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageDeleted, MessagesPCL.MessageSubTypes.PJM, "", TopicID, follower.MsgID, "", "", "", true);
                    m_followers.RemoveAll(f => f.FollowerID.EqualsInsensitive(follower.FollowerID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Finds the first entry whose FollowerID exactly equals the current user's profile ID. If
        /// there is none, nothing is sent.
        /// </summary>
        public void RemoveCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var myMasterProfile = m_host.PeerCache.GetMasterProfileCurrentUser();
                    var fo = this.m_followers.Where(dr => dr.FollowerID == myMasterProfile.MasterProfileID).FirstOrDefault();
                    if (fo != null)
                    {
                        this.RemoveFollower(fo);
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Changes only the local list and sends nothing; AddList(string) calls it once the list's
        /// own message has been sent.
        /// </summary>
        public void AddList(ProjectMgtList list)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_list.Add(list);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Sends a deletion that names the list ID, then removes every local list with that ID,
        /// ignoring case. The list's items are not deleted one by one.
        /// </summary>
        public void RemoveList(ProjectMgtList list)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageDeleted, MessagesPCL.MessageSubTypes.PJM, "", TopicID, list.ListID, "", "", "", true);
                    m_list.RemoveAll(l => l.ListID.EqualsInsensitive(list.ListID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Both the item's current list and the target must be lists on this board; if one is
        /// missing, Find returns null, and the exception that follows is only logged. The item is
        /// removed from the source before it is added to the target. The move message, which
        /// carries the target list ID as text and names the item ID, is sent last.
        /// </summary>
        public void MoveItem(ProjectMgtItem item, string targetListID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var sourceList = m_list.Find(l => l.ListID.EqualsInsensitive(item.ParentListID));
                    var targetList = m_list.Find(l => l.ListID.EqualsInsensitive(targetListID));
                    sourceList.RemoveItemFromList(item);
                    targetList.AddItem(item);
                    item.ParentListID = targetList.ListID;

                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMMoveItem, MessagesPCL.MessageSubTypes.PJM, targetList.ListID, TopicID, item.ItemID, "", "", "", true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Removes the list from this board and sends a move message with the target board ID as
        /// its text. Nothing here adds the list to another board.
        /// </summary>
        public void MoveList(ProjectMgtList list, string targetBoardID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_list.Remove(list);
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMMoveList, MessagesPCL.MessageSubTypes.PJM, targetBoardID, TopicID, list.ListID, "", "", "", true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Rearranges ol List of PM lists on the board
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="targetIndex"></param>
        public void RearrangeListOnBoard(int sourceIndex, int targetIndex)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var tmp = m_list[targetIndex];
                    m_list[targetIndex] = m_list[sourceIndex];
                    m_list[sourceIndex] = tmp;
                    string newSortOrder = m_list.Select(qry => qry.ListID).ToList().ToCSV();

                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMRearrangeList, MessagesPCL.MessageSubTypes.PJM, newSortOrder, TopicID, BoardID, "", "", "", true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Replaces the lists with a shallow copy of the given list and sends nothing; there is no
        /// try here, so a null argument throws to the caller.
        /// </summary>
        public void UpdateList(List<ProjectMgtList> newList)
        {
            using (MethodLoggerX.Log(""))
            {
                m_list = new List<ProjectMgtList>(newList);
            }
        }

        /// <summary>
        /// Sends only a deletion naming BoardID; the board's lists and followers in memory are left
        /// as they are.
        /// </summary>
        public void DeleteBoard()
        {
            using (MethodLoggerX.Log(""))
            {
                m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageDeleted, MessagesPCL.MessageSubTypes.PJM, "", TopicID, BoardID, "", "", "", true);
            }
        }
    }


    public class ProjectMgtList : BaseMsgWithHostAndTopic
    {
        string m_boardID;
        string m_listID;
        /// <summary>
        /// Order matters here: MoveItemOnList sends this order as the list's saved sort order.
        /// </summary>
        List<ProjectMgtItem> m_items;  // list of Items in this list
        List<ProjectMgtFollower> m_followers;

        public string ListID { get { return m_listID; } }
        public List<ProjectMgtItem> Items { get { return m_items; } }

        public string ListName { get; set; }

        public List<ProjectMgtFollower> Followers { get { return m_followers; } }

        /// <summary>
        /// Creates a new list by sending a list message with the name as its text and naming the
        /// parent board ID, then takes the returned MsgID as ListID. If the send throws, ListID
        /// stays null, which AddList(string) on the board checks for.
        /// </summary>
        public ProjectMgtList(FendaDorHost host, string topicID, string parentBoardID, string listName) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items = new List<ProjectMgtItem>();
                    m_followers = new List<ProjectMgtFollower>();
                    m_boardID = parentBoardID;
                    ListName = listName;

                    var msg = m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMList, MessagesPCL.MessageSubTypes.PJM, ListName, TopicID, m_boardID, "", "", "", true);
                    LoadFromMsg(msg);
                    m_listID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds a list from a received message, reading the parent board ID from Context and
        /// the name from MarkupText.
        /// </summary>
        public ProjectMgtList(FendaDorHost host, MessagesPCL.MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items = new List<ProjectMgtItem>();
                    m_followers = new List<ProjectMgtFollower>();

                    LoadFromMsg(msg);

                    m_listID = MsgID;
                    m_boardID = Context;
                    ListName = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Changes the name in memory before sending the edit that names the list ID, so a failing
        /// send leaves the new name in memory and only logs the error.
        /// </summary>
        public void SetListName(string listName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    ListName = listName;
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageMarkupTextEdited, MessagesPCL.MessageSubTypes.PJM, listName, TopicID, m_listID, "", "", "", true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Unlike the board's AddList, this does not check the new item's ID before adding it, and
        /// it returns null only when an exception was caught.
        /// </summary>
        public ProjectMgtItem AddItem(string itemTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var s = new ProjectMgtItem(m_host, TopicID, ListID, itemTitle, "", "");
                    AddItem(s);
                    return s;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }

                return null;
            }
        }

        /// <summary>
        /// The follower is built with the list-follow message type and this list's ID, then added
        /// with no duplicate check.
        /// </summary>
        public ProjectMgtFollower AddFollower(string masterprofileid)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var s = new ProjectMgtFollower(m_host, TopicID, ListID, masterprofileid, MessagesPCL.MessageTypes.PJMListFollowerAdd);
                    m_followers.Add(s);
                    return s;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }

                return null;
            }
        }

        /// <summary>
        /// Sends a deletion for the follower's message, then removes all entries with that
        /// FollowerID, ignoring case.
        /// </summary>
        public void RemoveFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageDeleted, MessagesPCL.MessageSubTypes.PJM, "", TopicID, follower.MsgID, "", "", "", true);
                    m_followers.RemoveAll(f => f.FollowerID.EqualsInsensitive(follower.FollowerID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void AddItem(ProjectMgtItem item)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items.Add(item);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Changes only the local list and sends nothing; it removes every item whose ID matches,
        /// ignoring case. MoveItem and DeleteItem both use it.
        /// </summary>
        public void RemoveItemFromList(ProjectMgtItem item)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items.RemoveAll(l => l.ItemID.EqualsInsensitive(item.ItemID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Deletes on the network before removing the item in memory, so if the send throws the
        /// item stays in the list.
        /// </summary>
        public void DeleteItem(ProjectMgtItem item)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MessageDeleted, MessagesPCL.MessageSubTypes.PJM,"", TopicID, item.ItemID, "", "", "", true);
                    RemoveItemFromList(item);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Unlike the board's swap, this takes the item out and inserts it again, so the entries in
        /// between shift. With A,B,C,D, source 0 and target 2, removing A gives B,C,D and inserting
        /// at 2 gives B,C,A,D. targetIndex counts positions after the removal, so it must be at
        /// most Count−1; a larger one throws after the item has already been taken out.
        /// </summary>
        public void MoveItemOnList(int sourceIndex, int targetIndex)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var tmp = Items[sourceIndex];
                    Items.RemoveAt(sourceIndex);
                    Items.Insert(targetIndex, tmp);
                    string newSortOrder = Items.Select(qry => qry.ItemID).ToList().ToCSV();

                    m_host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.PJMRearrangeItem, MessagesPCL.MessageSubTypes.PJM, newSortOrder, TopicID, ListID, "", "", "", true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Replaces the items with a shallow copy; a null argument is caught and logged, and the
        /// old items are kept.
        /// </summary>
        public void UpdateItemList(List<ProjectMgtItem> newList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items = new List<ProjectMgtItem>(newList);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
 
    }


    /// <summary>
    /// Plain holder for item details. DueDate is DateTime.MinValue unless it is set.
    /// </summary>
    class PJMItemDetails
    {
        public string Description { get; set; }
        public string Keywords { get; set; }
        public DateTime DueDate { get; set; }
    }
}
