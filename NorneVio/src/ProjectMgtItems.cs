/*
 * Models project-management items, their comments, checklists, check items and followers as
 * objects backed by messages. Each type has two constructors: one sends a new encrypted message
 * through the host and loads its fields from the returned message, and one rebuilds the object
 * from a received message. Every child message carries its parent's message ID as its Context, so
 * comments, checklists and followers point at an item and check items point at a checklist. Edits
 * and removals send MessageMarkupTextEdited, MessageDeleted or similar messages naming the
 * target's message ID, and also update the local lists. Almost every method catches exceptions and
 * only logs them, so a failure leaves partly updated state and the caller is not told.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Newtonsoft.Json;

using MessagesPCL;

namespace NorneVio
{
    //================  PROJMGT ITEM  =========================  ProjectMgtItem  =============

    public class ProjectMgtItem : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of this item's PJMItem message; it stays null if the constructor fails before the
        /// send returns.
        /// </summary>
        private string m_itemID;
        /// <summary>
        /// ID of the parent list; it is sent as the item message's context and read back from
        /// Context when rebuilding.
        /// </summary>
        private string m_listID;
        /// <summary>
        /// Child lists are created in every constructor except the copy constructor, which shares
        /// the original's list objects instead.
        /// </summary>
        private List<ProjectMgtComment> m_comments;
        private List<ProjectMgtChecklist> m_checkList;
        private List<ProjectMgtFollower> m_followers;

        //////////////////////////// PROPERTIES //////////////////////////////////
        #region Properties
        public string                   ItemID                  { get { return m_itemID; } }
        /// <summary>
        /// The internal setter changes only the local field and sends no message.
        /// </summary>
        public string                   ParentListID            { get { return m_listID; } internal set { m_listID = value; } }
        public string                   Name                    { get; private set; }
        public string                   Description             { get; private set; }
        public string                   Keywords                { get; private set; }
        /// <summary>
        /// Set to DateTime.MinValue on creation; nothing in this class changes it afterwards.
        /// </summary>
        public DateTime                 DueDate                 { get; private set; }
        /// <summary>
        /// Returns the live list, so adding to it directly records a comment locally without going
        /// through AddComment.
        /// </summary>
        public List<ProjectMgtComment>  Comments                { get { return m_comments;} }
        public List<ProjectMgtChecklist> CheckLists             { get { return m_checkList; } }
        public List<ProjectMgtFollower> Followers               { get { return m_followers; } }
        /// <summary>
        /// True when any follower's ID equals the current user's master profile ID, using the
        /// ordinary case-sensitive string comparison.
        /// </summary>
        public bool                     IsFollowing             
                                                                { get 
                                                                    {
                                                                        // The current user's profile is looked up again on
                                                                        // every read; nothing is cached.
                                                                        var myprofile = m_host.PeerCache.GetMasterProfileCurrentUser();
                                                                        foreach (var dr in m_followers)
                                                                        {
                                                                            if (dr.FollowerID == myprofile.MasterProfileID)
                                                                                return true;
                                                                        }
                                                                        // An empty follower list gives false.
                                                                        return false;
                                                                    } }
        #endregion

        ///////////////////////////// CONSTRUCTORS //////////////////////
        #region Constructors
        public ProjectMgtItem(FendaDorHost host, string topicID, string parentListID, string itemName, string desc = "", string keywords = "") : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The lists are created before anything is sent, so they exist even when the
                    // send below throws.
                    m_followers = new List<ProjectMgtFollower>();
                    m_comments = new List<ProjectMgtComment>();
                    m_checkList = new List<ProjectMgtChecklist>();
                    m_listID = parentListID;
                    Name = itemName;
                    Description = desc;
                    Keywords = keywords;
                    // MinValue goes into the details JSON, so receivers deserialize the same "no
                    // date" value.
                    DueDate = DateTime.MinValue;

                    // Description, due date and keywords travel together as JSON in the message's
                    // additional data, while the name is sent as the markup text and the list ID
                    // as the context.
                    PJMItemDetails details = new PJMItemDetails()
                    {
                        Description = desc,
                        DueDate = this.DueDate,
                        Keywords = keywords
                    };

                    string json = JsonConvert.SerializeObject(details);
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMItem, MessageSubTypes.PJM, this.Name, 
                        TopicID, m_listID, Const.c_CommonStr_Empty, Const.c_CommonStr_Empty, json, true);

                    // Loads the base fields from the returned message; the MsgID read just below
                    // only exists after this call.
                    LoadFromMsg(msg);
                    // The item ID is the ID of the PJMItem message, so every child message
                    // (comment, checklist, follower) later names this ID as its context to point
                    // back at the item.
                    m_itemID = base.MsgID;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed, so the caller still gets an object, for example
                    // with ItemID null if the send failed.
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds an item from a received PJMItem message; the message's channel ID serves as the
        /// topic ID.
        /// </summary>
        public ProjectMgtItem(FendaDorHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers = new List<ProjectMgtFollower>();
                    m_comments = new List<ProjectMgtComment>();
                    m_checkList = new List<ProjectMgtChecklist>();

                    // Must run first, because MsgID, Context, MarkupText and AdditionalDataJson
                    // are all read from what it loads.
                    LoadFromMsg(msg);

                    m_itemID = base.MsgID;
                    // Context holds the parent list ID, matching the position in which the
                    // creating constructor sent it.
                    m_listID = Context;
                    Name = MarkupText;

                    // Without additional data, Description and Keywords stay null and DueDate
                    // keeps its default, which is DateTime.MinValue.
                    if (!AdditionalDataJson.IsNullEmpty())
                    {
                        // Malformed JSON throws into the catch below, leaving the name set but the
                        // details unset.
                        PJMItemDetails details = JsonConvert.DeserializeObject<PJMItemDetails>(AdditionalDataJson);
                        Description = details.Description;
                        Keywords = details.Keywords;
                        DueDate = details.DueDate;
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }


        /// <summary>
        /// copy constructor, make a copy of the object
        /// </summary>
        /// <param name="org"></param>
        public ProjectMgtItem(ProjectMgtItem org) : base(org.m_host, org.TopicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Only the references are copied, so the copy and the original share the same
                    // comment, checklist and follower lists and changes through either show in
                    // both.
                    m_followers = org.m_followers;
                    m_comments = org.m_comments;
                    m_checkList = org.m_checkList; ;

                    // Message fields are copied one by one rather than through LoadFromMsg, so a
                    // field of the original not listed here keeps its default in the copy.
                    base.MsgID = org.MsgID;
                    this.AppID = org.AppID;
                    this.ChannelID = org.ChannelID;
                    base.UserID = org.UserID;
                    this.MsgType = org.MsgType;
                    base.MsgTime = org.MsgTime;
                    base.MarkupText = org.MarkupText;
                    this.Context = org.Context;
                    this.ObjectPath = org.ObjectPath;
                    base.AdditionalDataJson = org.AdditionalDataJson;

                    m_itemID = org.MsgID;
                    m_listID = org.Context;
                    Name = org.MarkupText;
                    // Details come from the original's properties, not from reparsing its
                    // AdditionalDataJson.
                    Description = org.Description;
                    Keywords = org.Keywords;
                    DueDate = org.DueDate;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion

        ///////////////////////////// PUBLIC METHODS ///////////////////////
        #region Public_methods
        public void AddCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // There is no check against IsFollowing, so calling this twice sends two
                    // follower messages and adds two entries.
                    var userProfile = m_host.PeerCache.GetMasterProfileCurrentUser();
                    // Building the follower already sends its PJMItemFollowerAdd message with this
                    // item's ID as context; AddFollower then only records it.
                    ProjectMgtFollower follower = new ProjectMgtFollower(m_host, TopicID, m_itemID, userProfile.MasterProfileID, MessageTypes.PJMItemFollowerAdd);
                    AddFollower(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void RemoveCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    var myMasterProfile = m_host.PeerCache.GetMasterProfileCurrentUser();
                    // Only the first entry for the current user is passed on; RemoveFollower sends
                    // one delete for that entry's message but removes every local entry with the
                    // same follower ID.
                    var followerToRemove = (from dr in m_followers
                                         where dr.FollowerID == myMasterProfile.MasterProfileID
                                         select dr).FirstOrDefault<ProjectMgtFollower>();
                    // When the user is not following, nothing is sent.
                    if (followerToRemove != null)
                    {
                        RemoveFollower(followerToRemove);
                    }
                    
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        public void SetItemName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The local name changes before the send, so a failed send leaves the new name
                    // locally only.
                    Name = newName;

                    // Only the name has an edit message here; description, keywords and due date
                    // are not sent again after creation.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageMarkupTextEdited,
                                               MessageSubTypes.PJM,
                                               newName,
                                               TopicID,
                                               m_itemID);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void AddComment(string commentTxt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Building the comment already sends its PJMComment message, so the
                    // overload below only records it locally.
                    AddComment(new ProjectMgtComment(m_host, TopicID, ItemID, commentTxt));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Adds a comment that was already sent or built from a received message; duplicates are
        /// not checked.
        /// </summary>
        public void AddComment(ProjectMgtComment cmt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_comments.Add(cmt);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void AddCheckList(string listTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {           
                    // The checklist constructor sends a PJMChecklist message with this item's ID
                    // as its context before it is recorded locally.
                    AddCheckList(new ProjectMgtChecklist(m_host, TopicID, ItemID, listTitle));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Records the checklist locally only; duplicates are not checked.
        /// </summary>
        public void AddCheckList(ProjectMgtChecklist checkList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_checkList.Add(checkList);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Sends a PJMItemFollowerAdd message on behalf of the given profile, not necessarily the current user.
        /// </summary>
        public void AddFollower(string masterprofileid)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Building the follower sends the add message; the overload below only stores
                    // it.
                    ProjectMgtFollower follower = new ProjectMgtFollower(m_host, TopicID, ItemID, masterprofileid, MessageTypes.PJMItemFollowerAdd);
                    AddFollower(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Local only: nothing is sent and duplicates are not checked.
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

        public void RemoveFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete message names the follower's own message ID, i.e. the PJMItemFollowerAdd
                    // message, so receivers remove that record.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageDeleted,
                                MessageSubTypes.PJM,
                                Const.c_CommonStr_Empty,
                                TopicID,
                                follower.MsgID);
                    // Removes every entry with the same follower ID, ignoring case; two entries
                    // for one profile both disappear.
                    m_followers.RemoveAll(f => f.FollowerID.EqualsInsensitive(follower.FollowerID));

                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void RemoveComment(ProjectMgtComment cmt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete names the comment's own message ID, and the local removal below
                    // runs only if this send does not throw.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageDeleted,
                                                MessageSubTypes.PJM,
                                                Const.c_CommonStr_Empty,
                                                TopicID,
                                                cmt.CommentID);
                    // Matches by comment ID ignoring case, so the caller's object need not be the
                    // stored instance.
                    m_comments.RemoveAll(c => c.CommentID.EqualsInsensitive(cmt.CommentID));

                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void RemoveCheckList(ProjectMgtChecklist clist)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Only the checklist itself is deleted; no delete messages are sent here for
                    // its check items.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageDeleted,
                                                MessageSubTypes.PJM,
                                                Const.c_CommonStr_Empty,
                                                TopicID,
                                                clist.CheckListID);
                    // Every checklist whose ID matches, ignoring case, is removed from the local
                    // list.
                    m_checkList.RemoveAll(cl => cl.CheckListID.EqualsInsensitive(clist.CheckListID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion
    }

    //================  PROJMGT COMMENT  =========================  ProjectMgtComment  =============

    public class ProjectMgtComment : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the owning item, sent as the comment message's context.
        /// </summary>
        private string m_itemID;
        private string m_commentID;

        //////////////////////////// PROPERTIES //////////////////////////////////
        #region Properties
        public string           CommentID               { get { return m_commentID; } }
        /// <summary>
        /// The comment text is carried as the message's markup text.
        /// </summary>
        public string           Comment                 { get; private set; }
        #endregion

        ///////////////////////////// CONSTRUCTORS //////////////////////
        #region Constructors
        public ProjectMgtComment(FendaDorHost host, string topicID, string itemID, string comment) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    Comment = comment;
                    m_itemID = itemID;

                    // The comment text goes as markup text and the owning item's ID as the
                    // context.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMComment, MessageSubTypes.PJM, Comment, TopicID, m_itemID);

                    LoadFromMsg(msg);
                    // The comment ID is the ID of the PJMComment message, which later rename
                    // and delete messages target.
                    m_commentID = base.MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds a comment from a received PJMComment message.
        /// </summary>
        public ProjectMgtComment(FendaDorHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_commentID = base.MsgID;
                    Comment = MarkupText;
                    // Context holds the owning item's ID, matching how the creating constructor
                    // sent it.
                    m_itemID = Context;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion

        ///////////////////////////// PUBLIC METHODS ///////////////////////
        #region Public_methods

        public void SetComment(string comment)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The local text changes before sending; the edit message targets the
                    // comment's own message ID.
                    Comment = comment;
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageMarkupTextEdited,
                                                    MessageSubTypes.PJM,
                                                    Comment,
                                                    TopicID,
                                                    m_commentID);

                }
                catch (Exception ex) { EH.StdLogException(log, ex); }
            }
        }
        #endregion
    }

    //================  PROJMGT CHECKLIST  =========================  ProjectMgtChecklist  =============

    public class ProjectMgtChecklist : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the owning item, sent as the checklist message's context.
        /// </summary>
        private string m_itemID;
        /// <summary>
        /// ID of this checklist's PJMChecklist message; check items use it as their context.
        /// </summary>
        private string m_checkListID;
        /// <summary>
        /// Ordered check items; this order is what the rearrange messages send.
        /// </summary>
        private List<ProjectMgtCheckItem> m_items;

        //////////////////////////// PROPERTIES //////////////////////////////////
        #region Properties
        public string                                   CheckListID         { get { return m_checkListID; } }
        /// <summary>
        /// Each read builds a new ObservableCollection copied from m_items, so changes to the
        /// returned collection never reach this checklist; use UpdateItemList to replace the order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectMgtCheckItem>
                                                        Items               { get { return new System.Collections.ObjectModel.ObservableCollection<ProjectMgtCheckItem>(m_items); } }
        /// <summary>
        /// The checklist title, carried as the message's markup text.
        /// </summary>
        public string                                   CheckedListName     { get; private set; }
        /// <summary>
        /// Checked items over all items, e.g. one of three checked gives "1/3".
        /// </summary>
        public string                                   Ratio               { get { return string.Format("{0}/{1}", ItemsChecked, m_items.Count); } }
        #endregion

        ///////////////////////////// CONSTRUCTORS //////////////////////
        #region Constructors

        public ProjectMgtChecklist(FendaDorHost host, string topicID, string parentItemID, string checkListName) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_itemID = parentItemID;
                    // The items list is created before the send so it exists even if the send
                    // throws.
                    m_items = new List<ProjectMgtCheckItem>();
                    CheckedListName = checkListName;

                    // The title goes as markup text and the parent item's ID as the context.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMChecklist,
                                                MessageSubTypes.PJM,
                                                CheckedListName,
                                                TopicID,
                                                m_itemID);

                    LoadFromMsg(msg);
                    m_checkListID = base.MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// A rebuilt checklist starts with no items; check items from received messages have to be
        /// added with AddCheckItem.
        /// </summary>
        public ProjectMgtChecklist(FendaDorHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_items = new List<ProjectMgtCheckItem>();
                    LoadFromMsg(msg);
                    m_checkListID = base.MsgID;
                    m_itemID = Context;
                    CheckedListName = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion

        ///////////////////////////// PUBLIC METHODS ///////////////////////
        #region Public_methods
        public void AddCheckItem(string itemTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Constructing the check item sends its PJMChecklistItem message with this
                    // checklist's ID as context.
                    ProjectMgtCheckItem newCheckItem = new ProjectMgtCheckItem(m_host, TopicID, CheckListID, itemTitle);
                    AddCheckItem(newCheckItem);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void AddCheckItem(ProjectMgtCheckItem checkItem)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Local only; duplicates are not checked.
                    m_items.Add(checkItem);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Count of all items, including unchecked ones.
        /// </summary>
        public int TotalItems 
                { get { return m_items.Count; } 
                    }
        public int ItemsChecked
                { get { using (MethodLoggerX.Log(""))
                    { 
                        // Counted by scanning all items on each read, e.g. items checked,
                        // unchecked, checked give 2.
                        return (from n in m_items where n.IsChecked select n).Count(); } } }

        public void RemoveCheckItem(ProjectMgtCheckItem clitem)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete names the check item's message ID; local removal follows only if
                    // the send succeeds.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageDeleted,
                                                MessageSubTypes.PJM,
                                                Const.c_CommonStr_Empty,
                                                TopicID,
                                                clitem.CheckItemID);

                    // Removes every item whose ID matches, ignoring case.
                    m_items.RemoveAll(cli => cli.CheckItemID.EqualsInsensitive(clitem.CheckItemID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void SetCheckedListName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The local title changes before the edit message, which targets this
                    // checklist's message ID.
                    CheckedListName = newName;

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageMarkupTextEdited,
                                                                            MessageSubTypes.PJM,
                                                                            newName,
                                                                            TopicID,
                                                                            m_checkListID);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Moves the entry and shifts the ones between, e.g. moving index 0 to 2 in [A,B,C] gives
        /// [B,C,A]. Both indexes must be within the list or the call throws and only a log entry
        /// results.
        /// </summary>
        public void MoveCheckItemOnCheckList(int sourceIndex, int targetIndex)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // An index outside the list throws here, before anything is removed or sent.
                    var moved = m_items[sourceIndex];
                    m_items.RemoveAt(sourceIndex);
                    m_items.Insert(targetIndex, moved);

                    // After the move, the whole ordered list of check item IDs is joined into one
                    // CSV string, so receivers get the full new order rather than just the single
                    // move.
                    string csv = (from qry in m_items select qry.CheckItemID).ToList().ToCSV();

                    // The checklist's ID is the context, marking which list the order belongs to.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMRearrangeCheckListItem,
                                                MessageSubTypes.PJM, csv,
                                                TopicID,
                                                CheckListID);

                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Sends whatever order m_items currently holds, for example after UpdateItemList has
        /// replaced it; it moves nothing itself.
        /// </summary>
        public void RecordMoveCheckItemOnCheckList()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    string csv = (from qry in m_items select qry.CheckItemID).ToList().ToCSV();

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMRearrangeCheckListItem,
                                                MessageSubTypes.PJM, csv,
                                                TopicID,
                                                CheckListID);

                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public void UpdateItemList(List<ProjectMgtCheckItem> newList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Copies the given list, so later changes to the caller's list do not affect
                    // this checklist; nothing is sent, and a null list throws into the catch,
                    // leaving the old items.
                    m_items = new List<ProjectMgtCheckItem>(newList);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion
    }

    //================  PROJMGT CHECK ITEM  =========================  ProjectMgtCheckItem  =============

    public class ProjectMgtCheckItem : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the owning checklist, sent as the check item message's context.
        /// </summary>
        private string m_checkListID;
        /// <summary>
        /// ID of this check item's PJMChecklistItem message; check, uncheck, rename and delete
        /// messages target it.
        /// </summary>
        private string m_checkItemID;

        //////////////////////////// PROPERTIES //////////////////////////////////
        #region Properties
        public string CheckItemID { get { return m_checkItemID; } }
        /// <summary>
        /// The public setter changes only the local name; SetCheckItemName is the path that also
        /// sends an edit message.
        /// </summary>
        public string           Name            { get; set; }
        /// <summary>
        /// Starts false in both constructors; a rebuilt item takes its state only from later calls
        /// such as SetChecked.
        /// </summary>
        public bool             IsChecked       { get; private set; }
        #endregion

        ///////////////////////////// CONSTRUCTORS //////////////////////
        #region Constructors

        public ProjectMgtCheckItem(FendaDorHost host, string topicID, string parentCheckListID, string checkItemName) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_checkListID = parentCheckListID;
                    Name = checkItemName;

                    // The name goes as markup text and the checklist ID as the context.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMChecklistItem,
                                                MessageSubTypes.PJM,
                                                checkItemName,
                                                TopicID,
                                                m_checkListID);

                    LoadFromMsg(msg);
                    m_checkItemID = base.MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Rebuilds a check item from a received message; Context holds the owning checklist's ID.
        /// </summary>
        public ProjectMgtCheckItem(FendaDorHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_checkItemID = base.MsgID;
                    m_checkListID = Context;
                    Name = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        #endregion

        ///////////////////////////// PUBLIC METHODS ///////////////////////
        #region Public_methods
        public void Check()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Nothing is sent when already checked, so repeated calls produce one
                    // PJMChecked message.
                    if (IsChecked)
                        return;

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMChecked, MessageSubTypes.PJM,
                          Const.c_CommonStr_Empty, TopicID, CheckItemID);
                    // The flag is set only after the send returns, so a failed send leaves the
                    // item unchecked.
                    IsChecked = true;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        public void Uncheck()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Mirrors Check: an item that is already unchecked sends nothing.
                    if (!IsChecked)
                        return;

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.PJMUnchecked, MessageSubTypes.PJM,
                                                                    Const.c_CommonStr_Empty, TopicID, CheckItemID);
                    // Cleared only after a successful send, so a failure leaves the item checked.
                    IsChecked = false;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        /// <summary>
        /// Changes only the local flag, with no message, no logging and no exception handling,
        /// unlike Check and Uncheck.
        /// </summary>
        public void SetChecked(bool bCheck)
        {
            IsChecked = bCheck;
        }
        public void SetCheckItemName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The local name changes first; the edit message then targets this check
                    // item's message ID.
                    Name = newName;
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.MessageMarkupTextEdited,
                                                                    MessageSubTypes.PJM,
                                                                    newName,
                                                                    TopicID,
                                                                    m_checkItemID);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
        #endregion
    }
    //=====================  PROJ MGT FOLLOWER ====================  ProjectMgtFollower  ============

    public class ProjectMgtFollower : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// Master profile ID of the follower, carried as the message's markup text.
        /// </summary>
        private string m_followerID;
        /// <summary>
        /// ID of the followed object, carried as the message's context.
        /// </summary>
        private string m_parent;

        public string FollowerID { get { return m_followerID; } }

        /// <summary>
        /// The message type the follower was created with or received as, for example
        /// PJMItemFollowerAdd.
        /// </summary>
        public MessageTypes FollowingMsgType { get; private set; }

        public ProjectMgtFollower(FendaDorHost host, string topicID, string idToFollow, string masterProfileID, MessageTypes followMsg) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_parent = idToFollow;
                    m_followerID = masterProfileID;

                    FollowingMsgType = followMsg;

                    // The profile ID goes as markup text and the followed ID as context; the MsgID
                    // loaded from this message is what RemoveFollower later deletes.
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(FollowingMsgType, MessageSubTypes.PJM, m_followerID, TopicID, m_parent);

                    LoadFromMsg(msg);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        public ProjectMgtFollower(FendaDorHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_followerID = MarkupText;
                    m_parent = Context;
                    // The received message's own type becomes FollowingMsgType.
                    FollowingMsgType = (MessageTypes)MsgType;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }
    }
}
