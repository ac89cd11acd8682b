/*
 * Tests the task manager against a booted game and its local server, and tests the Task,
 * TaskRecord and comparison types on their own. M always reads TaskManagerFactory.CurrentManager,
 * so each test uses the manager its own game created. Ids and Find read the visible lists, which
 * are keyed by the type strings "0", "1" and "2". Progress written by FireTask or FetchReward
 * reaches the server asynchronously, so tests poll the server's state with TestGame.Until. Refresh
 * sets the player level before RefreshTask, since visibility depends on the level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Common;
using DataObj;
using TaskLib;
using TaskLib.Tasks;
using Xunit;

public class TaskTests
{
    private static TaskManager M
    {
        get { return TaskManagerFactory.CurrentManager; }
    }

    private static string Ids(string type)
    {
        // Ids are joined in list order, so the expected strings check order as well as membership.
        return string.Join(",", M.GetVisibleList(type).Select(t => t.Id));
    }

    private static Task Find(string id)
    {
        // Searches every type's visible list and throws if the id is absent, since First has no
        // default.
        return M.GetAllVisibleTask().Values.SelectMany(l => l).First(t => t.Id == id);
    }

    // The server's saved progress: "taskProgress" or "dailyTaskProgress".
    private static JsonObject ServerProgress(TestGame game, string part)
    {
        // The server keeps its whole state as JSON in a private field, so it is read by
        // reflection. The progress parts sit under the player entry.
        var state = (JsonObject) typeof(GameServer.Server).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Server);
        return state["player"][part].AsObject();
    }

    private static void Refresh(int level)
    {
        GlobalData.Player.Level = level;
        M.RefreshTask();
    }

    [Fact]
    public void TaskListsShowVisibleTasksPerTypeAndKeepThemById()
    {
        using (var game = new TestGame().Boot())
        {
            // Level 15, 1001 done: 1004 needs 1001 and 1002, 1016 is disabled, 3019/3020 lack level and pre-task.
            Assert.Equal("1002,1003,1005,1006,1007,1008,1009,1010,1011,1012,1013,1014,1015", Ids("0"));
            Assert.Equal("2001,2002,2003,2004,2005,2006,2007,2008,2009", Ids("1"));
            // Range(3001, 18) gives 3001 through 3018, so 3019 and 3020 are excluded.
            Assert.Equal(string.Join(",", Enumerable.Range(3001, 18)), Ids("2"));
            var task = Find("1002");
            Assert.Equal("2/3", task.GetProgressStr("/"));
            M.RefreshTask();
            // A refresh keeps the same Task object for an id, so state held on that object
            // survives it.
            Assert.Same(task, Find("1002"));
        }
    }

    [Fact]
    public void DoingTasksShowProgressAndChangedOnesAreSaved()
    {
        using (var game = new TestGame().Boot())
        {
            // ToList takes a snapshot first, so the loop doesn't enumerate the manager's lists
            // while AddDoingTask runs.
            foreach (var task in M.GetAllVisibleTask().Values.SelectMany(l => l).ToList())
            {
                M.AddDoingTask(task);
                Assert.Contains("/", task.GetProgressStr("/"));
            }
            // Once a task is doing, it reads 1002 as 3/3, where the previous test, without
            // AddDoingTask, saw 2/3. 3003 is full, so its reward can be fetched.
            Assert.Equal("3/3", Find("1002").GetProgressStr("/"));
            Assert.Equal("2/3", Find("2001").GetProgressStr("/"));
            Assert.Equal("10/10", Find("3003").GetProgressStr("/"));
            Assert.True(Find("3003").CanGetReward());
            Assert.False(Find("1005").CanGetReward());

            // An Equip message with value 1 brings 1005 to its target. It updates the local record
            // first, then the server's copy, whose quantity becomes 1.
            M.FireTask("equip", new MessageData {DataName = "Equip", DataValue = "1"});
            Assert.True(Find("1005").CanGetReward());
            Assert.True(M.Record.tasks.ContainsKey("1005"));
            Assert.True(TestGame.Until(() => ServerProgress(game, "taskProgress")["tasks"]["1005"] != null));
            Assert.Equal(1, (int) ServerProgress(game, "taskProgress")["tasks"]["1005"]["conditions"]["quantity"]);
        }
    }

    [Fact]
    public void FetchRewardCompletesTaskOnServerAndDropsIt()
    {
        using (var game = new TestGame().Boot())
        {
            var task = Find("3003");
            M.AddDoingTask(task);
            IDictionary<string, object> got = null;
            // The callback receives the server's reply as a dictionary that names the task.
            M.FetchReward(task, d => got = (IDictionary<string, object>) d);
            Assert.True(TestGame.Until(() => got != null));
            Assert.Equal("3003", got["taskId"]);
            // Completion is stored both on the server and in the record, and the task leaves the
            // doing list. After a refresh it is no longer visible.
            Assert.True((bool) ServerProgress(game, "taskProgress")["complete"]["3003"]);
            Assert.True(M.Record.isCompleteTask("3003"));
            Assert.DoesNotContain(task, M.GetDoingList());
            M.RefreshTask();
            Assert.DoesNotContain("3003", Ids("2"));
        }
    }

    [Fact]
    public void InterceptLevelBoundsAndPreTaskLists()
    {
        using (var game = new TestGame().Boot())
        {
            // 1015: minLevel 12, maxLevel 60, both inclusive.
            Refresh(11);
            // Trace: level 11 hides 1015, levels 12 and 60 show it, and level 61 hides it again.
            Assert.DoesNotContain("1015", Ids("0"));
            Refresh(12);
            Assert.Contains("1015", Ids("0"));
            Refresh(60);
            Assert.Contains("1015", Ids("0"));
            Refresh(61);
            Assert.DoesNotContain("1015", Ids("0"));

            // 1004 needs both 1001 and 1002; 1003 needs 1001 alone.
            M.Record.complete["1002"] = true;
            // With 1002 marked done as well, 1004's two pre-tasks are met at level 15.
            Refresh(15);
            Assert.Contains("1004", Ids("0"));
            // Removing 1001 hides both 1004 and 1003, so every listed pre-task must be done.
            M.Record.complete.Remove("1001");
            M.RefreshTask();
            Assert.DoesNotContain("1004", Ids("0"));
            Assert.DoesNotContain("1003", Ids("0"));

            // Achievements: a done pre-task is a privilege that opens 3019 below its minLevel 20.
            Assert.DoesNotContain("3019", Ids("2"));
            M.Record.complete["3018"] = true;
            M.RefreshTask();
            Assert.Contains("3019", Ids("2"));
        }
    }

    [Fact]
    public void CompareTypesEachComparison()
    {
        // Each operator is checked on its boundary case, 4 against 4, and on one side of it.
        Assert.True(ComPareType.Compare("5", "4", ComPareType.GREATTHAN));
        Assert.False(ComPareType.Compare("4", "4", ComPareType.GREATTHAN));
        Assert.True(ComPareType.Compare("4", "4", ComPareType.GREATOREQUAL));
        Assert.False(ComPareType.Compare("3", "4", ComPareType.GREATOREQUAL));
        Assert.True(ComPareType.Compare("3", "4", ComPareType.LESSTHAN));
        Assert.False(ComPareType.Compare("4", "4", ComPareType.LESSTHAN));
        Assert.True(ComPareType.Compare("4", "4", ComPareType.LESSOREQUAL));
        Assert.False(ComPareType.Compare("5", "4", ComPareType.LESSOREQUAL));
        Assert.True(ComPareType.Compare("10", "10", ComPareType.EQUAL));
        // "01" and "1" are not EQUAL, so equality compares the text, not the number.
        Assert.False(ComPareType.Compare("01", "1", ComPareType.EQUAL));
        Assert.True(ComPareType.Compare("3", "4", ComPareType.NOTEQUAL));
        Assert.False(ComPareType.Compare("4", "4", ComPareType.NOTEQUAL));
        // An operator string that matches none of the constants gives true.
        Assert.True(ComPareType.Compare("1", "9", "other"));
    }

    [Fact]
    public void TaskRecordRestoresProgressAndCompletions()
    {
        // The record is built in the shape the server stores: conditions per id under tasks, and a
        // flag per id under complete.
        var record = new TaskRecord(new Dictionary<string, object>
        {
            {"tasks", new Dictionary<string, object> {{"7", new Dictionary<string, object> {{"conditions", new Dictionary<string, object> {{"quantity", 2L}}}}}}},
            {"complete", new Dictionary<string, object> {{"8", false}}}
        });
        // Any id present under complete counts as done, even with the value false. Id 7 has
        // progress only.
        Assert.True(record.isCompleteTask("8"));
        Assert.False(record.isCompleteTask("7"));
        var task = new Task {Id = "7"};
        // The quantity 2 restored from the record, against a target of 3, gives 2/3.
        task.InitData(new Dictionary<string, object> {{"msgType", "npc"}, {"dataValue", "3"}}, record);
        Assert.Equal("2/3", task.GetProgressStr("/"));
        // One npc message passes the filter and brings the task to 3/3, so the reward is ready.
        // After that, the same message no longer passes.
        Assert.True(task.FilterTask("npc", new MessageData()));
        Assert.True(task.CanGetReward());
        Assert.False(task.FilterTask("npc", new MessageData()));
        // A null record gives empty collections, not null ones.
        var empty = new TaskRecord(null);
        Assert.Empty(empty.tasks);
        Assert.Empty(empty.complete);
    }

    [Fact]
    public void TransportRoutesDailyTasksToDailyServices()
    {
        using (var game = new TestGame().Boot())
        {
            M.AddDoingTask(Find("2001"));
            var msg = new MessageData();
            // The daily arena count is carried in DataDic, not in DataName and DataValue.
            msg.DataDic["DailyTotalArenaBattle"] = "3";
            M.FireTask("dailyArena", msg);
            // Daily progress is saved only under dailyTaskProgress. The null-conditional is needed
            // because that part's tasks object may not exist yet.
            Assert.True(TestGame.Until(() => ServerProgress(game, "dailyTaskProgress")["tasks"]?["2001"] != null));
            Assert.Null(ServerProgress(game, "taskProgress")["tasks"]["2001"]);

            var box = Find("2002");
            M.AddDoingTask(box);
            var done = false;
            // Fetching the daily box's reward marks it complete under the daily part only.
            M.FetchReward(box, d => done = true);
            Assert.True(TestGame.Until(() => done));
            Assert.NotNull(ServerProgress(game, "dailyTaskProgress")["complete"]?["2002"]);
            Assert.Null(ServerProgress(game, "taskProgress")["complete"]["2002"]);
        }
    }

    // Progress of handlers whose data the player's state may lack: no equipped items, a paid
    // refine count, a tech or building name that names none.
    [Fact]
    public void HandlerProgressWithoutMatchingData()
    {
        using (new TestGame().Boot())
        {
            // Each handler gets the id x and an empty record, so its progress comes only from the
            // player's state and the given name and target.
            System.Func<Task, string, string, string> progress = (task, name, value) =>
            {
                task.Id = "x";
                task.InitData(new Dictionary<string, object> {{"msgType", "x"}, {"dataName", name}, {"dataValue", value}}, new TaskRecord(null));
                return task.GetProgressStr("/");
            };
            // Every hero's equipment is removed before the append check.
            foreach (var hero in GlobalData.Player.HeroInfo.HeroDic.Values)
                hero.EquipDict.Clear();
            // Expected values for this state: the append and paid refine handlers still report
            // counts, while a tech id and a building name that match nothing give 0 of 1.
            Assert.Equal("3/5", progress(new UI.TaskList.Handler.AchieveAppendTaskHandler(), "Append", "5"));
            Assert.Equal("5/10", progress(new UI.TaskList.Handler.AchieveRefineTaskHandler(), "Pay", "10"));
            Assert.Equal("0/1", progress(new UI.TaskList.Handler.TechTaskHandler(), "99", "1"));
            Assert.Equal("0/1", progress(new UI.TaskList.Handler.BuildingTaskHandler(), "castle", "1"));
        }
    }

    [Fact]
    public void MissingStatisticsCountersShowAsZero()
    {
        using (var game = new TestGame().Boot())
        {
            // An empty statistics object lacks the counters these tasks read, and each task then
            // shows 0 progress instead of failing.
            GlobalData.Player.StatObj = new StatisticsObj(new Dictionary<string, object>());
            foreach (var id in new[] {"2004", "3009", "3012", "3015", "3016"})
            {
                var task = Find(id);
                M.AddDoingTask(task);
                Assert.StartsWith("0/", task.GetProgressStr("/"));
            }
        }
    }
}
