/*
 * UI tests for the game's pop-up windows, each run against a freshly booted TestGame with its own
 * loopback server and scene. A test opens a window the way game code does, drives it by
 * SendMessage or direct calls, ticks frames so animations, timers and HTTP replies advance, then
 * checks visible label text, the player's data in GlobalData and the buttons reported to
 * callbacks. The helpers All, Shows and Load search every scene root, match visible text and
 * instantiate prefabs. Static state such as GlobalData, Navigation and the MessageBox queue is
 * shared, so tests run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using DataObj;
using PopupWindows;
using UI.BattleReport;
using UI.Guide;
using UI.SystemNotice;
using UnityEngine;
using WebView;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Passing true also returns components on inactive objects. Callers therefore filter with p
    /// =&gt; p, since Unity's bool conversion is false for destroyed objects, or with activeSelf to
    /// skip queued windows.
    /// </summary>
    private static T[] All<T>() where T : Component
    {
        return UnityHost.Roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToArray();
    }

    // A label with the text that a person can see (active in the hierarchy).
    private static bool Shows(string text)
    {
        // Contains is a substring match, so labels that wrap the text in colour tags or extra
        // words still count. The l check skips labels already destroyed.
        return All<UILabel>().Any(l => l && l.gameObject.activeInHierarchy && l.text != null && l.text.Contains(text));
    }

    // A pop-up as its callers make one: instantiated, then given to MessageBox in the same frame.
    private static T Load<T>(string prefab) where T : PopupWindow
    {
        // Nothing is parented or ticked here; the caller must hand the window to MessageBox in the
        // same frame.
        return ((GameObject)Object.Instantiate(Resources.Load(prefab))).GetComponent<T>();
    }

    [Fact]
    public void CdKeyRefusesEmptyRedeemsOnceShowsRewardsAndClearsField()
    {
        // Covers three paths: an empty key is refused, a valid key is redeemed once, and reusing
        // that key is refused.
        using (var game = new TestGame().Boot())
        {
            // Open already ticks one frame, so the controller's start-up code has run before the
            // first click.
            var cd = game.Open("Prefab/Component/CDKey").GetComponent<CDKeyController>();
            cd.gameObject.SendMessage("OnConfirmBtnClicked");
            Assert.True(Shows("CD-KEY 不能为空"));
            // The count of item 20001 before redeeming; later asserts expect exactly one more
            // after one redeem and none after the refused reuse.
            var before = GlobalData.Player.Items["20001"];

            cd.CDKeyValue.text = "HERO2014";
            cd.gameObject.SendMessage("OnConfirmBtnClicked");
            // The reward window waits on the server's HTTP reply, so frames are polled; on timeout
            // the collected Unity errors become the failure message.
            Assert.True(TestGame.Until(() => Shows("皮甲") && Shows("技能书·重击")), string.Join("; ", UnityHost.Errors));
            Assert.Equal("", cd.CDKeyValue.text);
            Assert.Equal(before + 1, GlobalData.Player.Items["20001"]);
            // The waiting indicator must be gone once the reply is handled; destroyed ones are
            // skipped by w => w.
            Assert.DoesNotContain(All<Waiting>(), w => w);

            cd.CDKeyValue.text = "HERO2014";
            cd.gameObject.SendMessage("OnConfirmBtnClicked");
            Assert.True(TestGame.Until(() => Shows("该CD-KEY已被使用")));
            // On refusal the typed key stays in the field, unlike after success.
            Assert.Equal("HERO2014", cd.CDKeyValue.text);
            Assert.Equal(before + 1, GlobalData.Player.Items["20001"]);
        }
    }

    [Fact]
    public void MessageWindowsShowTextAndReportTheButton()
    {
        using (new TestGame().Boot())
        {
            MessageBox.PopupMessage("提示一下");
            Assert.True(Shows("提示一下"));
            // Ninety frames at 1/30 s is three seconds of game time, by which point the plain
            // message has closed itself.
            TestGame.Tick(90);
            Assert.False(Shows("提示一下"));

            var pressed = new List<MessageBox.ButtonType>();
            MessageBox.PopupConfirmableMessage("确定出售吗?", pressed.Add, "出售", null);
            var confirm = All<PopupConfirm>().Single(p => p);
            Assert.True(Shows("确定出售吗?") && Shows("出售"));
            confirm.SendMessage("ConfirmButtonClicked");
            TestGame.Tick(10);
            // Assert.False on a component passes once Unity has destroyed it.
            Assert.False(confirm);

            var info = Load<PopupClosableInfo>("Prefab/Popups/PopupClosableInfo");
            info.MsgLabel.text = "背包已满";
            info.Callback = pressed.Add;
            MessageBox.ShowPopupWindow(info);
            Assert.True(Shows("背包已满"));
            info.SendMessage("CloseButtonClicked");
            TestGame.Tick(10);
            Assert.False(info);

            // The first system confirm disposes itself from its own callback.
            GLUtils.PopupWindowSystemConfirm(b => { pressed.Add(b); PopupSystemConfirm.Dispose(); }, "网络断开", "重试", "退出");
            // A second system confirm while one is shown is not displayed, and it never reports a
            // button.
            GLUtils.PopupWindowSystemConfirm(pressed.Add, "第二个");
            Assert.True(Shows("网络断开") && Shows("重试") && Shows("退出"));
            Assert.False(Shows("第二个"));
            PopupSystemConfirm.Instance.SendMessage("ConfirmButtonClicked");
            TestGame.Tick(2);
            Assert.Null(PopupSystemConfirm.Instance);
            Assert.False(Shows("网络断开"));

            MessageBox.PopupRewardDialogFromIDict(new Dictionary<string, object> {{"20001", 2}, {"40001", 1}});
            var reward = All<PopupRewardDialogController>().Single(p => p);
            // Each reward label is the item name, a newline, then X and the count.
            Assert.True(Shows("恭喜获得") && Shows("技能书·重击\nX2") && Shows("铁剑\nX1"));
            // With two rewards the table is laid out in two columns.
            Assert.Equal(2, reward.Table.columns);
            reward.SendMessage("ConfirmButtonClicked");
            TestGame.Tick(10);
            Assert.False(reward);
            // In order: the PopupConfirm's confirm, the info window's close as Cancel, and the
            // first system confirm. The reward dialog had no callback.
            Assert.Equal(new[] {MessageBox.ButtonType.Confirm, MessageBox.ButtonType.Cancel, MessageBox.ButtonType.Confirm}, pressed);
        }
    }

    // Queued windows show one at a time in order; RemoveAutoClosable closes the shown and the waiting ones.
    [Fact]
    public void MessageQueueShowsInOrderAndAutoCloseClearsIt()
    {
        using (new TestGame().Boot())
        {
            var pressed = new List<string>();
            // A null button text leaves the confirm window's default labels.
            MessageBox.PopupConfirmableMessage("第一", b => pressed.Add("1" + b), null, null);
            MessageBox.PopupConfirmableMessage("第二", b => pressed.Add("2" + b), null, null);
            MessageBox.PopupConfirmableMessage("第三", b => pressed.Add("3" + b), null, null);
            TestGame.Tick(10);
            Assert.True(Shows("第一"));
            Assert.False(Shows("第二") || Shows("第三"));
            // Queued windows already exist but stay inactive, so only the active one is closed.
            All<PopupConfirm>().Single(p => p && p.gameObject.activeSelf).SendMessage("CloseButtonClicked");
            TestGame.Tick(10);
            Assert.True(Shows("第二"));
            Assert.False(Shows("第一") || Shows("第三"));
            // Closes the shown window and drops the waiting one; each still reports Cancel, as the
            // final list shows.
            MessageBox.RemoveAutoClosable();
            TestGame.Tick(2);
            Assert.False(Shows("第二") || Shows("第三"));
            Assert.DoesNotContain(All<PopupConfirm>(), p => p);
            Assert.Equal(new[] {"1Cancel", "2Cancel", "3Cancel"}, pressed);
        }
    }

    [Fact]
    public void LevelUpShowsUnlockedFeatureAndStartsTutorialOnClose()
    {
        using (new TestGame().Boot())
        {
            // The level is set before the window is shown; it reads the level on start, showing
            // LV14 as the previous level.
            GlobalData.Player.Level = 15;
            var pop = Load<PopupLevelUp>("Prefab/Popups/PopupLevelUp");
            MessageBox.ShowPopupWindow(pop);
            TestGame.Tick(15);
            Assert.Equal("LV14", pop.preLevel.text);
            Assert.Equal("LV15", pop.currLevel.text);
            Assert.Contains("魔法商店[-]】解锁了，快去看看吧！", pop.BuildingOpenLabel.text);
            Assert.Equal("点击前往", pop.confirmBtnLabel.text);
            // At level 15 the unlocked shop has a tutorial, so closing starts the SHOP lesson.
            pop.OnCloseButtonClick();
            TestGame.Tick(10);
            Assert.False(pop);
            Assert.Equal(UserGuide.GuideType.SHOP, Navigation.Instance.LessonMgr.Current.Type);
        }
    }

    // Unlock-only levels, the look-ahead to the next feature, and nothing left to unlock.
    [Fact]
    public void LevelUpWithoutTutorialOrLookingAhead()
    {
        using (new TestGame().Boot())
        {
            // Level 6 unlocks a feature without a tutorial, 14 looks ahead to the shop unlocking
            // at 15, and 30 has nothing to announce.
            foreach (var level in new[] {6, 14, 30})
            {
                GlobalData.Player.Level = level;
                var pop = Load<PopupLevelUp>("Prefab/Popups/PopupLevelUp");
                var closed = false;
                pop.Callback = b => closed = true;
                MessageBox.ShowPopupWindow(pop);
                TestGame.Tick(15);
                if (level == 30)
                {
                    // With nothing to show, the window closes itself within the ticks and still
                    // calls its callback.
                    Assert.False(pop);
                    Assert.True(closed);
                    continue;
                }
                Assert.Equal("知道了", pop.confirmBtnLabel.text);
                Assert.Contains(level == 6 ? "英雄进阶[-]】解锁了。" : "魔法商店[-]】将在【15级】解锁", pop.BuildingOpenLabel.text);
                pop.OnCloseButtonClick();
                TestGame.Tick(10);
                Assert.False(pop);
                // No lesson is started for these levels.
                Assert.Null(Navigation.Instance.LessonMgr.Current);
            }
        }
    }

    /// <summary>
    /// The index counts from zero into story 1's stages, so index 0 shows as 1-1.
    /// </summary>
    private static PopupNormalStageInfo StageInfo(int index, string prefab = "PopupNormalStageInfo")
    {
        var pop = Load<PopupNormalStageInfo>("Prefab/Popups/" + prefab);
        pop.CorrStage = Story.NewStory(1).Stages[index];
        MessageBox.ShowPopupWindow(pop);
        TestGame.Tick(15);
        return pop;
    }

    [Fact]
    public void StageInfoShowsVipBoostedRewardsStarsAndSweeps()
    {
        using (new TestGame().Boot())
        {
            // The server's player starts at VIP 3, which the sweep checks below rely on.
            Assert.Equal(3, GlobalData.Player.Vip);
            var pop = StageInfo(0);
            Assert.Equal("1-1", pop.Alias.text);
            Assert.Equal("69", pop.Exp.text);
            Assert.Equal("230", pop.Gold.text);
            Assert.Equal("消耗体力：6", pop.AfpConsume.text);
            Assert.All(pop.Stars, s => Assert.Equal("star_filled", s.spriteName));
            // Each stage window is closed before the next, so the next one is not queued behind
            // it.
            MessageBox.RemoveAutoClosable();

            pop = StageInfo(2);
            Assert.Equal(new[] {"star_filled", "star_filled", "star_unfilled"}, pop.Stars.Select(s => s.spriteName));
            MessageBox.RemoveAutoClosable();

            // The cast works because the boss window is a PopupNormalStageInfo subtype with two
            // reward slots.
            var boss = (PopupBossStageInfo)StageInfo(4, "PopupBossStageInfo");
            Assert.Contains("技能书·连射", boss.Reward1.ItemDetails.text);
            Assert.Contains("秘银剑", boss.Reward2.ItemDetails.text);
            MessageBox.RemoveAutoClosable();

            string swept = null;
            pop = StageInfo(1);
            // Appending rather than assigning shows how many times the callback fires.
            pop.CallbackWithArgs = (b, n) => swept += b + ":" + n;
            pop.SendMessage("GoAutoPanel");
            Assert.True(pop.AutoPanel.activeSelf && !pop.NormalPanel.activeSelf);
            // The default count is 5 of a maximum 9, and 30 stamina is 5 runs at 6 each.
            Assert.Equal("5/9", pop.InputTimes.text);
            Assert.Equal("本次扫荡将消耗体力: 30", pop.CurrCostAfp.text);
            pop.OnMaxClick();
            Assert.Equal("9/9", pop.InputTimes.text);
            pop.SendMessage("AutoConfirmButtonClicked");
            // A second click must not report again; the single Functional:9 shows the callback ran
            // once with the chosen count.
            pop.SendMessage("AutoConfirmButtonClicked");
            TestGame.Tick(10);
            Assert.Equal("Functional:9", swept);
        }
    }

    // Sweep refused below VIP 3 or three stars; the count is capped by stamina and quota, and stays >= 1 on minus.
    [Fact]
    public void SweepCountLimits()
    {
        using (new TestGame().Boot())
        {
            // Stage index 2 has two stars, so the sweep panel is refused and no count is filled
            // in.
            var pop = StageInfo(2);
            pop.SendMessage("GoAutoPanel");
            Assert.True(Shows("通关获得三星评价才可进行扫荡"));
            Assert.True(string.IsNullOrEmpty(pop.InputTimes.text));
            MessageBox.RemoveAutoClosable();

            GlobalData.Player.Vip = 2;
            pop = StageInfo(1);
            pop.SendMessage("GoAutoPanel");
            Assert.True(Shows("VIP3级才可进行扫荡"));
            Assert.True(string.IsNullOrEmpty(pop.InputTimes.text));

            GlobalData.Player.Vip = 3;
            GlobalData.Player.Afp = 17;
            // The same window is reused after the VIP refusal. With 17 stamina at 6 per run the
            // cap is 2 runs.
            pop.SendMessage("GoAutoPanel");
            Assert.Equal("2/2", pop.InputTimes.text);
            pop.OnPlusClick();
            Assert.Equal("2/2", pop.InputTimes.text);
            // Two minus clicks from 2 stop at 1, the floor.
            pop.OnMinusClick();
            pop.OnMinusClick();
            Assert.Equal("1/2", pop.InputTimes.text);
            Assert.Equal("剩余挑战次数: 9", pop.QuotaRemain2.text);

            GlobalData.Player.Afp = 5;
            pop.OnMaxClick();
            // With 5 stamina not even one run fits, so both count and maximum drop to 0.
            Assert.Equal("0/0", pop.InputTimes.text);
            Assert.Equal("本次扫荡将消耗体力: 0", pop.CurrCostAfp.text);
        }
    }

    [Fact]
    public void BattleReportShowsArenaOrRaidTextAndButtons()
    {
        using (new TestGame().Boot())
        {
            var pressed = new List<BattleReportPopup.BattleReportPopupBtnType>();
            foreach (var type in new[] {"arena", "rob"})
            {
                // Numbers are longs, as the server's JSON decoding supplies them.
                BattleReportPopup.Popup(new BattleReportObj(new Dictionary<string, object>
                {
                    {"type", type}, {"playerName", "风之子"}, {"rank", 120L}, {"gold", 500L}, {"robDate", 1400000000L}
                }), pressed.Add);
                BattleReportPopup pop = null;
                // The window appears only after later frames, so the lambda captures it for the
                // checks below.
                Assert.True(TestGame.Until(() => (pop = All<BattleReportPopup>().FirstOrDefault(p => p && p.gameObject.activeSelf)) != null),
                            string.Join("; ", UnityHost.Errors));
                Assert.Contains("风之子", pop.MessageLabel.text);
                // The expected text uses the game's own timestamp conversion, so the test holds in
                // any time zone.
                Assert.Equal(GlobalUtils.ConvertServerTimestamp2DateTime(1400000000L).ToString("yyyy-MM-dd HH:mm:ss"), pop.DateTimeLabel.text);
                var arena = type == "arena";
                Assert.Contains(arena ? "排名降至[FF0000]120[-]" : "损失[FF0000]500[-]金币", pop.MessageLabel.text);
                // An arena report shows only the middle button, and a raid report shows only the
                // left and right pair.
                Assert.Equal(arena, pop.MiddleButton.gameObject.activeSelf);
                Assert.Equal(!arena, pop.LeftButton.gameObject.activeSelf && pop.RightButton.gameObject.activeSelf);
                pop.SendMessage(arena ? "OnArenaButtonClick" : "OnRevengeButtonClick");
                TestGame.Tick(10);
                Assert.False(pop);
            }
            Assert.Equal(new[] {BattleReportPopup.BattleReportPopupBtnType.GoToArena, BattleReportPopup.BattleReportPopupBtnType.Revenge}, pressed);
        }
    }

    [Fact]
    public void SystemNoticeLoadsPageAndClearsStatusOnClose()
    {
        using (new TestGame().Boot())
        {
            var pop = Load<SystemNoticeMainController>("Prefab/Popups/SystemNotice");
            MessageBox.ShowPopupWindow(pop);
            // The notice status is set as soon as the window is shown, before the page loads.
            Assert.True(GlobalData.InStatus(GlobalData.GameStatus.InSystemNotice));
            WebViewObject web = null;
            // The notice page comes from the test server, so the check waits until the web view
            // exists and is visible.
            Assert.True(TestGame.Until(() => (web = All<WebViewObject>().FirstOrDefault(w => w)) != null && web.Visibility),
                        string.Join("; ", UnityHost.Errors));
            Assert.Contains("版本更新公告", web.Text);
            Assert.DoesNotContain(All<Waiting>(), w => w);
            pop.SendMessage("OnCloseBtnClick");
            TestGame.Tick(10);
            Assert.False(pop);
            // The web view is destroyed with the window, and the notice status is cleared.
            Assert.False(web);
            Assert.False(GlobalData.InStatus(GlobalData.GameStatus.InSystemNotice));
        }
    }
}
