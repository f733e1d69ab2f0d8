/*
 * Checks that project-management boards built through the board API can be rebuilt from the
 * topic's stored messages. Each test edits a board on a new circle, rebuilds the boards with
 * Rebuild and compares both with Shape, a string of titles, lists, items, comments, checklists and
 * follower counts. The first test also joins a peer device and polls until the peer, fed by file
 * sync, rebuilds the same string. Shape takes dynamic values so the same code can render the
 * peer's objects, whose types are loaded separately.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class BoardTests
{
    /// <summary>
    /// Every board message in both tests uses this topic ID. Each test makes its own circle, so
    /// their boards never meet.
    /// </summary>
    const string Topic = "87654321-a314-4202-b959-c981a6bc3c24";

    /// <summary>
    /// Reads only the stored messages of the project-management types for Topic and rebuilds from
    /// those. The result therefore shows what was persisted, not the live objects the test changed.
    /// </summary>
    static List<ProjectMgtBoard> Rebuild(FendaDorHost host)
    {
        var msgs = host.GetMessagesWithUserIdForObjectContext(Topic, BoardConstants.ProjectManagementMessageTypes, null);
        return ProjectManagementSupport.BuildProjectManagementBoards(host, msgs);
    }

    /// <summary>
    /// The boards of either device, whatever its load context.
    /// </summary>
    static string Shape(IEnumerable<dynamic> boards)
    {
        // Extension methods such as Select cannot be bound on a dynamic receiver, so each dynamic
        // collection is cast to IEnumerable<dynamic> first.
        IEnumerable<dynamic> All(dynamic list) => (IEnumerable<dynamic>)list;
        // Boards are joined by " | ", lists by "; ", item fields by "/", comments by "+" and check
        // items by "&", and a checked item gets "*". In the first test the moved item gives
        // "Write/<Done's ListID>/the details/kw/<ticks>/f1/c:first comment/k:Steps=one&two*". The
        // due date is compared by Ticks, so any drift in it shows.
        return string.Join(" | ", boards.Select(b => b.Title + ":" + b.Followers.Count + "[" + string.Join("; ", All(b.Lists).Select(l => l.ListName + ":f" + l.Followers.Count + "(" + string.Join(", ", All(l.Items).Select(i =>
            i.Name + "/" + i.ParentListID + "/" + i.Description + "/" + i.Keywords + "/" + i.DueDate.Ticks + "/f" + i.Followers.Count
            + "/c:" + string.Join("+", All(i.Comments).Select(c => c.Comment))
            + "/k:" + string.Join("+", All(i.CheckLists).Select(k => k.CheckedListName + "=" + string.Join("&", All(k.Items).Select(ci => ci.Name + (ci.IsChecked ? "*" : ""))))))) + ")")) + "]"));
    }

    [Fact]
    public void J21_BoardRebuildsFromStoredMessagesAsBuilt()
    {
        // A unique circle name keeps each run's circle apart from earlier ones.
        var host = TestClient.NewCircle("J21 board " + Guid.NewGuid().ToString("N"));
        var board = new ProjectMgtBoard(host, Topic, "Plan");
        var todo = board.AddList("To do");
        var done = board.AddList("Done");
        // The item is built with its constructor and added with AddItem(item), while the next two
        // use the string overload, so both ways of adding are covered.
        var item = new ProjectMgtItem(host, Topic, todo.ListID, "Write", "the details", "kw");
        todo.AddItem(item);
        var gone = todo.AddItem("Gone");
        todo.AddItem("Stays");
        item.AddComment("first comment");
        item.AddCheckList("Steps");
        item.CheckLists[0].AddCheckItem("one");
        item.CheckLists[0].AddCheckItem("two");
        // Checks only the second check item, so Shape must render "one&two*".
        item.CheckLists[0].Items[1].Check();
        item.AddCurrentUserAsFollower();
        // Delete, move, rename and follow come after the adds, so the rebuild has to apply the
        // later messages on top of the earlier ones.
        todo.DeleteItem(gone);
        board.MoveItem(item, done.ListID);
        done.SetListName("Finished");
        done.AddFollower(host.GetMasterID());

        var rebuilt = Rebuild(host);
        // Live board and rebuilt board must render the same string.
        Assert.Equal(Shape(new[] { board }), Shape(rebuilt));
        // Lists[1] is the renamed "Done" list. Exactly one item there shows the move put "Write"
        // in that list once.
        Assert.Equal("Write", Assert.Single(rebuilt[0].Lists[1].Items).Name);
        // The move must also update the item's ParentListID, not only where the item sits.
        Assert.Equal(done.ListID, rebuilt[0].Lists[1].Items[0].ParentListID);

        // device B rebuilds the same board from A's PVM file as file sync brings it
        var peer = TestClient.JoinedPeer(host);
        try
        {
            // The peer's host is reached through dynamic, because its types are not the test's
            // types.
            dynamic hostB = peer.Host(host.AppID);
            // Asks A to sync files now, so the PVM file holding the board messages reaches B.
            host.DoFileSyncSoon(true);
            var deadline = DateTime.UtcNow.AddSeconds(60);
            string onB;
            // Calls B's own BuildProjectManagementBoards and BoardConstants by name through the
            // peer, then polls every 300 ms until B's string matches or 60 seconds pass.
            while ((onB = Shape(peer.Call("NorneVio.ProjectManagementSupport", "BuildProjectManagementBoards", hostB, hostB.GetMessagesWithUserIdForObjectContext(Topic, peer.Static("NorneVio.BoardConstants", "ProjectManagementMessageTypes"), null)))) != Shape(rebuilt) && DateTime.UtcNow < deadline)
                Thread.Sleep(300);
            // Asserting after the loop reports the two strings when they still differ at the
            // deadline.
            Assert.Equal(Shape(rebuilt), onB);
        }
        finally
        {
            // Stops the peer even when an assertion fails.
            peer.Stop();
        }
    }

    [Fact]
    public void J21_UnfollowRearrangeMoveBackAndDeletedBoardRebuild()
    {
        var host = TestClient.NewCircle("J21 unfollow " + Guid.NewGuid().ToString("N"));
        var board = new ProjectMgtBoard(host, Topic, "Plan");
        var list = board.AddList("List");
        var a = list.AddItem("a");
        list.AddItem("b");
        list.AddItem("c");
        a.AddCheckList("Steps");
        var steps = a.CheckLists[0];
        foreach (var step in new[] { "x", "y", "z" })
            steps.AddCheckItem(step);
        // Checking x and then moving it from index 0 to 2 gives y, z, x. One of three is checked,
        // hence "1/3".
        steps.Items[0].Check();
        steps.MoveCheckItemOnCheckList(0, 2);
        Assert.Equal("1/3", steps.Ratio);
        // Following and then unfollowing the item and the board must leave zero followers after
        // the rebuild.
        a.AddCurrentUserAsFollower();
        a.RemoveCurrentUserAsFollower();
        board.AddCurrentUserAsFollower();
        board.RemoveCurrentUserAsFollower();
        var other = board.AddList("Other");
        // Moves a from first to last: a, b, c becomes b, c, a.
        list.MoveItemOnList(0, 2);
        board.MoveItem(a, other.ListID);
        board.MoveItem(a, list.ListID);
        // A second board is created and deleted at once. Assert.Single below shows a deleted board
        // is left out of the rebuild.
        new ProjectMgtBoard(host, Topic, "Dropped").DeleteBoard();

        var rebuilt = Assert.Single(Rebuild(host));
        Assert.Equal(Shape(new[] { board }), Shape(new[] { rebuilt }));
        Assert.Equal(new[] { "b", "c", "a" }, rebuilt.Lists[0].Items.Select(i => i.Name));
        // Items[2] is a, whose checklist order must survive the rebuild.
        Assert.Equal(new[] { "y", "z", "x" }, rebuilt.Lists[0].Items[2].CheckLists[0].Items.Select(i => i.Name));
    }
}
