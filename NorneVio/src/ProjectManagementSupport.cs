using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
    /// <summary>
    /// Project Management Editor.
    /// </summary>
    public class ProjectManagementSupport
    {
        /// <summary>
        /// Hold logger for my use.
        /// </summary>
        private static IPALog m_log;

        /// <summary>
        /// Hold logger for my use.
        /// </summary>
        private static IPALog log
        {
            get
            {
                // Created lazily on first use, so every static helper below can log without an
                // explicit setup call.
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        /// <summary>
        /// Find a list in a board given list id. Null on not found.
        /// </summary>
        /// <param name="boards">Board collection to search.</param>
        /// <param name="listID">The list ID to search for.</param>
        /// <returns>Returns null if list ID not found.</returns>
        public static ProjectMgtList FindListByID(List<ProjectMgtBoard> boards, string listID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Loop thorough our boards.
                    foreach (ProjectMgtBoard board in boards)
                    {
                        // Loop thorough our lists.
                        foreach (ProjectMgtList list in board.Lists)
                        {
                            // IDs match case-insensitively by lower-casing both sides. A null
                            // listID throws here; the exception is logged below and null is
                            // returned.
                            if (list.ListID.ToLower() == listID.ToLower())
                                return list;
                        }
                    }

                    // Reached only when no list matched. Callers must handle the null return.
                    log.Warn("Unable to find list with ID of " + listID + ".");
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Find the board object that owns the list id.
        /// </summary>
        /// <param name="boards">Boards to search through.</param>
        /// <param name="listID">The list id to search for.</param>
        /// <returns>Returns the owning board, or null if not found.</returns>
        public static ProjectMgtBoard FindOwningBoardByListID(List<ProjectMgtBoard> boards, string listID)
        {
            using (MethodLoggerX.Log(""))
            {
                // Loop thorough our boards.
                foreach (ProjectMgtBoard board in boards)
                {
                    // Loop thorough our lists.
                    foreach (ProjectMgtList list in board.Lists)
                    {
                        // Same case-insensitive match as FindListByID, but with no try/catch, so a
                        // null ID or a null list ID throws to the caller.
                        if (list.ListID.ToLower() == listID.ToLower())
                            return board;
                    }
                }

                // Null means no board holds the list, and the caller must skip the operation.
                log.Warn("Unable to board that owns list with ID of " + listID + ".");
                return null;
            }
        }

        /// <summary>
        /// Find a board in a board collection given board id.
        /// </summary>
        /// <param name="boards">Collection of boards.</param>
        /// <param name="brdID">The id to search for.</param>
        /// <returns>Returns the board object when found.</returns>
        public static ProjectMgtBoard FindBoardByID(List<ProjectMgtBoard> boards, string brdID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Loop thorough our boards.
                    foreach (ProjectMgtBoard board in boards)
                    {
                        // Board IDs are compared case-insensitively, the same as list and item
                        // IDs.
                        if (board.BoardID.ToLower() == brdID.ToLower())
                            return board;
                    }

                    log.Warn("Unable to find board with ID of " + brdID + ".");
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Given a list of boards, search down to find the first instance of the given item ID.
        /// </summary>
        /// <param name="boards">Board collection.</param>
        /// <param name="itemID">Item to find.</param>
        /// <returns>Returns the item, and the list in another parameter, or null if none found.</returns>
        public static ProjectMgtItem FindItemByID(List<ProjectMgtBoard> boards, string itemID, out ProjectMgtList parentList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Loop thorough our boards.
                    foreach (ProjectMgtBoard board in boards)
                    {
                        // Loop thorough our lists.
                        foreach (ProjectMgtList list in board.Lists)
                        {
                            // This is set before the item loop so that, on a match, the out
                            // parameter holds the list that contains the item.
                            parentList = list;

                            // Loop thorough our items.
                            foreach (ProjectMgtItem item in list.Items)
                            {
                                // The first match in board, list, item order wins. Duplicate item
                                // IDs later in the collection are never found.
                                if (item.ItemID.ToLower() == itemID.ToLower())
                                    return item;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                log.Warn("Unable to find item with ID of " + itemID + ".");
                // The out parameter must be assigned on every path. It is reset here so a partial
                // assignment from the loop never leaks out with a null item.
                parentList = null;
                return null;
            }
        }

        /// <summary>
        /// Build up a collection of project management boards from our message list.
        /// </summary>
        /// <param name="host">Host.</param>
        /// <param name="msgs">Messages.</param>
        /// <returns>Return boards collection.</returns>
        public static List<ProjectMgtBoard> BuildProjectManagementBoards(FendaDorHost host, List<MessageWithUserID> msgs)
        {
            using (MethodLoggerX.Log(""))
            {
                // Our return result.
                List<ProjectMgtBoard> boards = new List<ProjectMgtBoard>();

                try
                {
                    // Find all the boards.
                    List<MessageWithUserID> retBoards = msgs.FindAll(msg => msg.MsgType == (int)MessageTypes.PJMBoard);
                    foreach (MessageWithUserID m in retBoards)
                    {
                        ProjectMgtBoard brd = new ProjectMgtBoard(host, m);

                        // Find followers of this board.
                        List<MessageWithUserID> retFollowers = msgs.FindAll(
                            msg => msg.Context.EqualsInsensitive(brd.BoardID) && (msg.MsgType == (int)MessageTypes.PJMBoardFollowerAdd || msg.MsgType == (int)MessageTypes.PJMBoardFollowerRemove));
                        foreach (MessageWithUserID m2 in retFollowers)
                        {
                            brd.AddFollower(new ProjectMgtFollower(host, m2));
                        }

                        // Find all the lists and process those.
                        List<MessageWithUserID> retLists = msgs.FindAll(msg => msg.Context.EqualsInsensitive(brd.BoardID) && (msg.MsgType == (int)MessageTypes.PJMList || msg.MsgType == (int)MessageTypes.PJMRearrangeList));
                        foreach (MessageWithUserID m2 in retLists)
                        {
                            if (m2.MsgType == (int)MessageTypes.PJMList)
                            {
                                ProjectMgtList list = new ProjectMgtList(host, m2);
                                brd.AddList(list);

                                // Find followers of this list.
                                List<MessageWithUserID> retListFollowers = msgs.FindAll(
                                    msg => msg.Context.EqualsInsensitive(list.ListID) && (msg.MsgType == (int)MessageTypes.PJMListFollowerAdd || msg.MsgType == (int)MessageTypes.PJMListFollowerRemove));
                                foreach (MessageWithUserID m3 in retListFollowers)
                                {
                                    list.Followers.Add(new ProjectMgtFollower(host, m3));
                                }

                                // Find all the items that belong to this list.
                                List<MessageWithUserID> retItems = msgs.FindAll(
                                    msg => msg.Context.EqualsInsensitive(list.ListID) && (msg.MsgType == (int)MessageTypes.PJMItem || msg.MsgType == (int)MessageTypes.PJMRearrangeItem));

                                foreach (MessageWithUserID m3 in retItems)
                                {
                                    if (m3.MsgType == (int)MessageTypes.PJMItem)
                                    {
                                        ProjectMgtItem item = new ProjectMgtItem(host, m3);
                                        list.AddItem(item);

                                        // Get comments.
                                        List<MessageWithUserID> retComments = msgs.FindAll(msg => msg.MsgType == (int)MessageTypes.PJMComment && msg.Context.EqualsInsensitive(item.ItemID));
                                        foreach (MessageWithUserID m4 in retComments)
                                        {
                                            ProjectMgtComment comm = new ProjectMgtComment(host, m4);
                                            item.AddComment(comm);
                                        }

                                        // Find all checklist.
                                        List<MessageWithUserID> retChecklists = msgs.FindAll(msg => msg.MsgType == (int)MessageTypes.PJMChecklist && msg.Context.EqualsInsensitive(item.ItemID));
                                        foreach (MessageWithUserID m4 in retChecklists)
                                        {
                                            ProjectMgtChecklist checkList = new ProjectMgtChecklist(host, m4);
                                            item.AddCheckList(checkList);

                                            // Find all check items.
                                            List<MessageWithUserID> retCheckItems = msgs.FindAll(
                                                msg => msg.Context.EqualsInsensitive(checkList.CheckListID) && (msg.MsgType == (int)MessageTypes.PJMChecklistItem || msg.MsgType == (int)MessageTypes.PJMRearrangeCheckListItem));
                                            foreach (MessageWithUserID m5 in retCheckItems)
                                            {
                                                if (m5.MsgType == (int)MessageTypes.PJMChecklistItem)
                                                {
                                                    ProjectMgtCheckItem checkItem = new ProjectMgtCheckItem(host, m5);
                                                    checkList.AddCheckItem(checkItem);

                                                    // Check for how many times the item was checked.
                                                    List<MessageWithUserID> retChecks = msgs.FindAll(msg => (msg.MsgType == (int)MessageTypes.PJMChecked || msg.MsgType == (int)MessageTypes.PJMUnchecked) && msg.Context.EqualsInsensitive(checkItem.CheckItemID));
                                                    // Only the last checked or unchecked message counts.
                                                    // With none, the check item keeps whatever state its
                                                    // constructor gave it.
                                                    if (retChecks.Count > 0)
                                                    {
                                                        if (retChecks.Last().MsgType == (int)MessageTypes.PJMChecked)
                                                            checkItem.SetChecked(true);
                                                        if (retChecks.Last().MsgType == (int)MessageTypes.PJMUnchecked)
                                                            checkItem.SetChecked(false);
                                                    }
                                                }

                                                // If we moved them around, rearrange them.
                                                if (m5.MsgType == (int)MessageTypes.PJMRearrangeCheckListItem)
                                                {
                                                    // OK, we must rearrange the check items.
                                                    List<ProjectMgtCheckItem> checkItems = new List<ProjectMgtCheckItem>(checkList.Items);

                                                    // Build up a dictionary for quick look up by map.
                                                    Dictionary<string, ProjectMgtCheckItem> checkItemMap = new Dictionary<string, ProjectMgtCheckItem>();
                                                    foreach (ProjectMgtCheckItem pmci in checkList.Items)
                                                        checkItemMap[pmci.CheckItemID] = pmci;

                                                    // Convert our text to an array of strings.
                                                    string[] ary = m5.MarkupText.Split(new char[] { ',' });

                                                    // Put them back in the order retrieved from the message.
                                                    List<ProjectMgtCheckItem> newOrder = new List<ProjectMgtCheckItem>();
                                                    foreach (string aryCheckItem in ary)
                                                    {
                                                        if (checkItemMap.ContainsKey(aryCheckItem))
                                                        {
                                                            newOrder.Add(checkItemMap[aryCheckItem]);
                                                            // Each placed entry is removed from the leftover
                                                            // copy, so anything not named in the message keeps
                                                            // its relative order at the end. Example: items
                                                            // A,B,C with markup "C,A" gives C,A,B.
                                                            checkItems.Remove(checkItemMap[aryCheckItem]);
                                                        }
                                                    }

                                                    // Now make sure to add them back in - they had to have been added since last save.
                                                    newOrder.AddRange(checkItems);

                                                    // Reset our collection.
                                                    checkList.UpdateItemList(newOrder);
                                                }
                                            }
                                        }

                                        // Create followers.
                                        List<MessageWithUserID> retFlwrs = msgs.FindAll(msg => msg.Context.EqualsInsensitive(item.ItemID) && (msg.MsgType == (int)MessageTypes.PJMItemFollowerAdd || msg.MsgType == (int)MessageTypes.PJMItemFollowerRemove));
                                        foreach (MessageWithUserID m4 in retFlwrs)
                                        {
                                            item.AddFollower(new ProjectMgtFollower(host, m4));
                                        }
                                    }

                                    // If we moved items around, reorganize them.
                                    if (m3.MsgType == (int)MessageTypes.PJMRearrangeItem)
                                    {
                                        // OK, we must rearrange the items.
                                        List<ProjectMgtItem> items = new List<ProjectMgtItem>(list.Items);

                                        // Build up a dictionary for quick look up by map.
                                        Dictionary<string, ProjectMgtItem> itmMap = new Dictionary<string, ProjectMgtItem>();
                                        foreach (ProjectMgtItem pmi in list.Items)
                                            itmMap[pmi.ItemID] = pmi;

                                        // Convert our text to an array of strings.
                                        string[] ary = m3.MarkupText.Split(new char[] { ',' });

                                        // Put them back in the order retrieved from the message.
                                        List<ProjectMgtItem> newOrder = new List<ProjectMgtItem>();
                                        foreach (string aryItm in ary)
                                        {
                                            if (itmMap.ContainsKey(aryItm))
                                            {
                                                newOrder.Add(itmMap[aryItm]);
                                                items.Remove(itmMap[aryItm]);
                                            }
                                        }

                                        // Now make sure to add them back in - they had to have been added since last save.
                                        newOrder.AddRange(items);

                                        // Reset our collection.
                                        list.UpdateItemList(newOrder);
                                    }
                                }
                            }

                            // If we moved lists around, rearrange them.
                            if (m2.MsgType == (int)MessageTypes.PJMRearrangeList)
                            {
                                // OK, we must rearrange the lists.
                                List<ProjectMgtList> lists = new List<ProjectMgtList>(brd.Lists);

                                // Build up a dictionary for quick look up by map.
                                Dictionary<string, ProjectMgtList> listMap = new Dictionary<string, ProjectMgtList>();
                                foreach (ProjectMgtList pml in brd.Lists)
                                    listMap[pml.ListID] = pml;

                                // Convert our text to an array of strings.
                                string[] ary = m2.MarkupText.Split(new char[] { ',' });

                                // Put them back in the order retrieved from the message.
                                List<ProjectMgtList> newOrder = new List<ProjectMgtList>();
                                foreach (string aryList in ary)
                                {
                                    if (listMap.ContainsKey(aryList))
                                    {
                                        newOrder.Add(listMap[aryList]);
                                        lists.Remove(listMap[aryList]);
                                    }
                                }

                                // Now make sure to add them back in - they had to have been added since last save.
                                newOrder.AddRange(lists);

                                // Reset our collection.
                                brd.UpdateList(newOrder);
                            }
                        }

                        // Add us to the result collection.
                        boards.Add(brd);
                    }

                    // Find all moves.
                    List<MessageWithUserID> moves = msgs.FindAll(msg => msg.MsgType == (int)MessageTypes.PJMMoveItem || msg.MsgType == (int)MessageTypes.PJMMoveList);
                    foreach (MessageWithUserID m in moves)
                    {
                        if (m.MsgType == (int)MessageTypes.PJMMoveList)
                        {
                            // Reparent data.
                            string targetBoardID = m.MarkupText;
                            string listID = m.Context;

                            // Get objects.
                            ProjectMgtBoard destBoard = FindBoardByID(boards, targetBoardID);
                            ProjectMgtBoard ownerBoard = FindOwningBoardByListID(boards, listID);
                            ProjectMgtList list = FindListByID(boards, listID);
                            // Move.
                            if (destBoard != null && ownerBoard != null && list != null)
                            {
                                ownerBoard.Lists.Remove(list);
                                // Appending puts the moved list last on the target board. Any
                                // rearrange order from earlier is not reapplied.
                                destBoard.Lists.Add(list);
                            }
                        }
                        else if (m.MsgType == (int)MessageTypes.PJMMoveItem)
                        {
                            // Reparent data.
                            string targetListID = m.MarkupText;
                            string itemID = m.Context;

                            // Get objects.
                            ProjectMgtList destList = FindListByID(boards, targetListID);
                            ProjectMgtList ownerList = null;
                            ProjectMgtItem item = FindItemByID(boards, itemID, out ownerList);

                            // Move.
                            if (ownerList != null && destList != null && item != null)
                            {
                                ownerList.Items.Remove(item);
                                // The moved item is placed last in the destination list.
                                destList.Items.Add(item);
                                item.ParentListID = destList.ListID;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception while building is logged, and the boards finished before the
                    // failure are still returned.
                    EH.StdLogException(log, ex);
                }

                // Return boards.
                return boards;
            }
        }

    }

}
