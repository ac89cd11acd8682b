/*
 * Drives the chat, lineup, skill and building screens through a booted TestGame, then checks what
 * the labels show and what the player data and the fake server hold afterwards. Each test boots
 * its own game inside a using block, opens prefabs by resource path and presses buttons with
 * SendMessage. TestGame.Tick advances frames and TestGame.Until waits for a condition, because
 * most replies arrive on later frames. The helpers read the scene the way a player sees it: Shown
 * searches every label, Items lists the chat rows and ServerChat asks the server for its latest
 * messages. Many assertions depend on the seeded player data, such as the four cached chat
 * messages and the heroes h1 to h4.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using DataObj;
using MyArray;
using UI.Building;
using UI.Chat;
using UnityEngine;
using Xunit;

public class HeroChatTests
{
    // Whether a label anywhere in the scene shows the text, as a person would read it.
    private static bool Shown(string text)
    {
        return UnityHost.Roots.Any(r => r.GetComponentsInChildren<UILabel>().Any(l => l.text == text));
    }

    private static string[] Items(ChatMainController chat)
    {
        // Gives the rows in hierarchy order, which the tests read as display order with the oldest
        // message first.
        return chat.msgTable.GetComponentsInChildren<ChatItem>().Select(i => i.chatLabel.text).ToArray();
    }

    // The latest chat on the server, as the client fetches it.
    private static IList ServerChat()
    {
        IList msgs = null;
        // The reply comes through a callback, so msgs stays null until it runs, and the next line
        // polls for it.
        RemoteClient.Instance.GetMessageList("30", r => msgs = ((IDictionary)r.Data).GetValue<IList>("msgs"));
        Assert.True(TestGame.Until(() => msgs != null));
        return msgs;
    }

    private static ChatMainController OpenChat(TestGame game)
    {
        // Waits for the four messages the booted game caches, so the page draws all of them when
        // it opens.
        Assert.True(TestGame.Until(() => GlobalData.Player.msgCacheList.Count == 4), "message controller gave no chat");
        var chat = game.Open("Prefab/Pages/Chat").GetComponent<ChatMainController>();
        // The result is not asserted here, because callers check the row count themselves.
        TestGame.Until(() => Items(chat).Length == 4, 3);
        return chat;
    }

    [Fact]
    public void ChatPageTabsPrivateTargetAndFilteredSend()
    {
        using (var game = new TestGame().Boot())
        {
            var chat = OpenChat(game);
            Assert.Equal(4, Items(chat).Length);
            // A world row is the yellow [世界] tag, then the sender in green, then the text. The
            // [rrggbb]…[-] pairs are NGUI colour tags.
            Assert.Contains("[ffff00][世界][-][00ff00]风之子[-]: 有人一起打精英关卡吗?", Items(chat));

            chat.SendMessage("OnGuildBtnClick");
            TestGame.Tick(2);
            // The guild tab keeps only the single guild message out of the four.
            Assert.Equal(new[] { "[3fbfff][军团][-][00ff00]铁壁[-]: 军团战今晚开始, 大家准时上线" }, Items(chat));

            chat.SendMessage("OnPrivateBtnClick");
            TestGame.Tick(2);
            Assert.Single(Items(chat));
            // The private tab takes the other party of the cached private message, 月影, as the
            // target, and swaps the normal input for the private one.
            Assert.Equal("对[月影]说:", chat.PrivateLabel.text);
            Assert.True(chat.PrivateInput.gameObject.activeSelf && !chat.mInput.gameObject.activeSelf);
            chat.PrivateInput.text = "Fuck, 傻逼 [ff0000]明天见[-]";
            chat.SendMessage("OnSendClick");
            Assert.True(TestGame.Until(() => chat.PrivateInput.text == ""));
            var last = (IDictionary)ServerChat().Cast<object>().Last();
            // Each profane word becomes one asterisk per character: four for Fuck and two for the
            // two-character Chinese word. The colour tags around 明天见 are stripped before the
            // message reaches the server.
            Assert.Equal("****, ** 明天见", last["msg"]);
            Assert.Equal("月影", last["to"]);
            Assert.True(TestGame.Until(() => Items(chat).Length == 2));
            // The sent message is drawn as a second private row, from the player 龙骑士 to 月影, with
            // the filtered text.
            Assert.Equal("[ff7fff][私聊][-][00ff00]龙骑士[-]对[00ff00]月影[-]说: ****, ** 明天见", Items(chat)[1]);

            // The world tab draws a private message that arrives while it is open.
            chat.PrivateInput.text = "再见";
            chat.SendMessage("OnSendClick");
            chat.SendMessage("OnWorldBtnClick");
            Assert.True(TestGame.Until(() => Items(chat).Any(i => i.EndsWith("说: 再见")), 3));
        }
    }

    [Fact]
    public void ChatSendChecksAndThirtyItemCap()
    {
        using (var game = new TestGame().Boot())
        {
            var chat = OpenChat(game);
            // The server's message count is taken first, so later steps can show that no refused
            // message reached it.
            var before = ServerChat().Count;
            // This text holds only colour tags, so it is empty once they are removed and is
            // refused with the enter-a-message notice.
            chat.mInput.text = "[ff0000][-]";
            chat.SendMessage("OnSendClick");
            Assert.True(Shown("请输入聊天信息."));
            // With 101 characters the input is cleared, no too-long notice appears and the server
            // count below stays the same, so the message is dropped.
            chat.mInput.text = new string('长', 101);
            chat.SendMessage("OnSendClick");
            Assert.True(TestGame.Until(() => chat.mInput.text == ""));
            TestGame.Tick(5);
            Assert.False(Shown("聊天信息太长"));
            Assert.Equal(before, ServerChat().Count);

            // Private chat to oneself is refused.
            chat.GoToPrivateChat(new ChatMessageObj { Type = 1, FromPlayerName = "龙骑士", ToPlayerName = "龙骑士" });
            chat.PrivateInput.text = "hi";
            chat.SendMessage("OnSendClick");
            Assert.True(Shown("和自己就不用私聊了！"));
            Assert.Equal(before, ServerChat().Count);

            // 35 world messages replayed: only the latest 30 stay drawn.
            GlobalData.Player.msgCacheList.Clear();
            for (var i = 0; i < 35; i++)
                GlobalData.Player.msgCacheList.Add(new ChatMessageObj { Type = 0, FromPlayerName = "风之子", Message = "m" + i });
            var page = game.Open("Prefab/Pages/Chat").GetComponent<ChatMainController>();
            TestGame.Tick(2);
            var items = Items(page);
            // 35 - 30 = 5 of the oldest messages are dropped, so the first row is m5 and the last
            // row is m34.
            Assert.Equal(30, items.Length);
            Assert.EndsWith(": m5", items[0]);
            Assert.EndsWith(": m34", items[29]);
            // The cap still holds after a tab switch.
            page.SendMessage("OnGuildBtnClick");
            TestGame.Tick(2);
            page.SendMessage("OnWorldBtnClick");
            TestGame.Tick(2);
            Assert.Equal(30, Items(page).Length);

            // A screen of 1.8 or taller has no layout band: a tab switch puts the dragged panel back.
            try
            {
                // 720 by 1440 is a ratio of 2.0. The finally block restores 720 by 1280, so later
                // tests see the usual screen.
                Screen.SetResolution(720, 1440, true);
                page = game.Open("Prefab/Pages/Chat").GetComponent<ChatMainController>();
                var panel = page.ClippingPanel;
                var start = panel.transform.localPosition;
                var clip = panel.clipRange;
                // The panel and its clip range are shifted together by 300, as a drag would move
                // them, before the tab switch.
                panel.transform.localPosition = start + new Vector3(0, 300, 0);
                panel.clipRange = new Vector4(clip.x, clip.y - 300, clip.z, clip.w);
                page.SendMessage("OnGuildBtnClick");
                Assert.Equal(start, panel.transform.localPosition);
                Assert.Equal(clip, panel.clipRange);
            }
            finally
            {
                Screen.SetResolution(720, 1280, true);
            }
        }
    }

    [Fact]
    public void ChatItemMenuFriendPrivateDuelAndTicker()
    {
        using (var game = new TestGame().Boot())
        {
            // The main page's ticker shows the newest chat line, here the private greeting from 月影
            // to the player. The same line is kept in LastChat.
            var ticker = GameObject.Find("UIRoot/Camera/Anchor_Stretch/MainPage(Clone)/MsgLabel").GetComponent<UILabel>();
            Assert.True(TestGame.Until(() => ticker.text == "[ff7fff][私聊][-][00ff00]月影[-]对[00ff00]龙骑士[-]说: 你好, 能加个好友吗?"), ticker.text);
            Assert.Equal(ticker.text, GlobalData.Player.LastChat);

            var chat = OpenChat(game);
            var items = chat.msgTable.GetComponentsInChildren<ChatItem>();
            // Each call clicks the row, lets one frame pass and returns the first chat popup found
            // under any root, or null when no popup opened.
            System.Func<ChatItem, PopupForChat> menu = item =>
            {
                item.SendMessage("OnItemClick");
                TestGame.Tick(1);
                return UnityHost.Roots.SelectMany(r => r.GetComponentsInChildren<PopupForChat>()).FirstOrDefault();
            };
            var system = items.First(i => i.chatMessageObj.Type == -1);
            // A system message (Type -1) opens no menu.
            Assert.Null(menu(system));
            var world = items.First(i => i.chatMessageObj.FromPlayerName == "风之子");

            menu(world).SendMessage("OnAddToFriendListButtonClick");
            Assert.True(TestGame.Until(() => Shown("添加好友成功")));
            // A second friend request for the same player gets the already-a-friend notice.
            menu(world).SendMessage("OnAddToFriendListButtonClick");
            Assert.True(TestGame.Until(() => Shown("对方已经是您的好友")));

            // The current battle is kept, so the test can see that the duel request starts a
            // different battle.
            var battle = Battle.BattleLoader.Instance.CurrentBattle;
            menu(world).SendMessage("OnAtkButtonClick");
            Assert.True(TestGame.Until(() => Battle.BattleLoader.Instance.CurrentBattle != battle));

            menu(world).SendMessage("OnPrivateButtonClick");
            TestGame.Tick(2);
            Assert.Equal("对[风之子]说:", chat.PrivateLabel.text);
            Assert.True(chat.PrivateInput.gameObject.activeSelf);
        }
    }

    [Fact]
    public void LineupRowsToggleDisabledRowAndTopPanel()
    {
        using (var game = new TestGame().Boot())
        {
            var page = game.Open("Prefab/Pages/MyArray");
            TestGame.Tick(2);
            var rows = page.GetComponentsInChildren<HeroArrayItemInfoComp>();
            // There are four heroes and the first three are in the lineup. The top panel shows one
            // active slot for each lineup hero.
            Assert.Equal(4, rows.Length);
            Assert.Equal("Lv20 [00ff00]剑士", rows[0].LabelHeroName.text);
            Assert.Equal("320", rows[0].LabelAttack.text);
            Assert.Equal(new[] { true, true, true, false }, rows.Select(r => r.IconInArray.gameObject.activeSelf).ToArray());
            var top = page.GetComponent<TopArrayPanel>();
            Assert.Equal(3, top.ArrayPanel.Slots.Count(s => s.gameObject.activeSelf));

            rows[3].SendMessage("OnClick");
            // After the fourth row and then the first row are clicked, the lineup is h2, h3, h4
            // and the first row loses its in-lineup icon.
            rows[0].SendMessage("OnClick");
            Assert.Equal(new[] { "h2", "h3", "h4" }, GlobalData.Player.HeroInfo.BattleHeroList);
            Assert.True(rows[3].CheckboxArrayUpDown.isChecked && !rows[0].IconInArray.gameObject.activeSelf);

            // A disabled row turns its border gray and ignores clicks, so h2 stays in the lineup.
            rows[1].IsEnabled = false;
            Assert.Equal(Color.gray, rows[1].HeroImgInfo.Border.color);
            rows[1].SendMessage("OnClick");
            Assert.Contains("h2", GlobalData.Player.HeroInfo.BattleHeroList);

            Assert.True(top.BtnToModifyArray.gameObject.activeSelf && !top.BtnToSaveArray.gameObject.activeSelf);
            // Setting PageType swaps the modify button for the save button.
            top.PageType = TopArrayPanel.DisplayType.ModifyPage;
            Assert.True(!top.BtnToModifyArray.gameObject.activeSelf && top.BtnToSaveArray.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HeroCardEquipmentAndExperiencePanel()
    {
        using (var game = new TestGame().Boot())
        {
            var page = game.Open("Prefab/Pages/MyArray");
            TestGame.Tick(2);
            var card = page.GetComponent<HeroDataComp>();
            Assert.Equal("Lv20", card.LabelLevel.text);
            Assert.Equal("19500/21000", card.LabelExp.text);
            Assert.Equal(0.25f, card.SliderExp.sliderValue, 3);
            Assert.Equal("2400", card.LabelHp.text);
            var equips = page.GetComponent<HeroEquipsComp>().Equips;
            Assert.Equal("Lv12", equips[0].LevelLabel.text);
            Assert.Equal("Equip_Empty_d", equips[2].Frame.spriteName);

            var panel = game.Open("Prefab/Popups/HeroCompPanel").GetComponent<HeroCompPanel>();
            var priest = GlobalData.Player.HeroInfo.HeroDic["h4"];
            // With 100 experience the priest stays at level 6 and the progress bar shows. With 500
            // the priest reaches level 7, the level-up view replaces the bar and the hero object
            // itself is updated.
            panel.Init(priest, 100);
            Assert.Equal("Lv 6", panel.PreLv.text);
            Assert.Equal(1f / 3f, panel.LevelSlider.sliderValue, 3);
            Assert.True(panel.LevelProgress.activeSelf && !panel.LevelUp.activeSelf);
            panel.Init(priest, 500);
            Assert.Equal("Lv 7", panel.CurrLv.text);
            Assert.True(panel.LevelUp.activeSelf && !panel.LevelProgress.activeSelf);
            Assert.Equal(7, priest.Level);
        }
    }

    private static HeroSkillsComp OpenSkills(TestGame game, string hero)
    {
        var page = game.Open("Prefab/Pages/MyArray");
        TestGame.Tick(2);
        var skills = page.GetComponent<HeroSkillsComp>();
        // RefreshVal redraws the slots for the newly set key. When the page already shows the
        // hero, nothing is changed.
        if (MyArrayPage.Instance.CurrHeroKey != hero)
        {
            MyArrayPage.Instance.CurrHeroKey = hero;
            skills.RefreshVal();
        }
        return skills;
    }

    private static SkillInfoComp[] Slots(HeroSkillsComp skills)
    {
        return skills.GetComponentsInChildren<SkillInfoComp>().ToArray();
    }

    private static void Lock(SkillInfoComp slot, bool on)
    {
        // Ticking one frame lets the checkbox change be handled before the next assertion.
        slot.LockCheckbox.isChecked = on;
        TestGame.Tick(1);
    }

    [Fact]
    public void SkillSlotsLockAndStudyBook()
    {
        using (var game = new TestGame().Boot())
        {
            var skills = OpenSkills(game, "h1");
            var slots = Slots(skills);
            // h1 has two skills, at levels 3 and 1, and its last two slots are empty.
            Assert.Equal(new[] { "Lv3", "Lv1", "", "" }, slots.Select(s => s.LevelLabel.text).ToArray());
            Lock(slots[0], true);

            // Studying a new skill book while a slot is locked first asks for confirmation with
            // the diamond cost, here 10 for one lock.
            skills.StudyBook("20003");
            Assert.True(Shown("您锁定了1个技能, 需要花费10个钻石, 是否继续?"));
            var confirm = UnityHost.Roots.SelectMany(r => r.GetComponentsInChildren<PopupConfirm>()).Single();
            Assert.Equal(new[] { "确定", "取消" }, new[] { confirm.ConfirmBtnLabel.text, confirm.CancelBtnLabel.text });
            confirm.SendMessage("ConfirmButtonClicked");
            Assert.True(TestGame.Until(() => Shown("学习成功")));
            Assert.Equal(790, GlobalData.Player.CoinAll);
            // The new skill fills the first empty slot at Lv1, and the locked slot stays locked.
            Assert.Equal(new[] { "Lv3", "Lv1", "Lv1", "" }, Slots(skills).Select(s => s.LevelLabel.text).ToArray());
            Assert.True(Slots(skills)[0].Locked);

            // A book for a skill the hero already has raises that skill from Lv3 to Lv4. It asks
            // nothing and spends no diamonds, even though the slot is locked.
            skills.StudyBook("20001");
            Assert.True(TestGame.Until(() => Shown("升级成功")));
            Assert.Equal("Lv4", Slots(skills)[0].LevelLabel.text);
            Assert.Equal(790, GlobalData.Player.CoinAll);
        }
    }

    [Fact]
    public void SkillLockLimitAndCostChecks()
    {
        using (var game = new TestGame().Boot())
        {
            var skills = OpenSkills(game, "h2");
            var slots = Slots(skills);
            Lock(slots[0], true);
            Lock(slots[1], true);
            Assert.True(slots[3].LockCheckbox.gameObject.activeSelf);
            // With three slots locked, the fourth slot's checkbox hides. Locked slots keep their
            // checkboxes so they can be unlocked, and unlocking one brings the fourth back.
            Lock(slots[2], true);
            Assert.False(slots[3].LockCheckbox.gameObject.activeSelf);
            Assert.True(slots[2].LockCheckbox.gameObject.activeSelf);
            Lock(slots[2], false);
            Assert.True(slots[3].LockCheckbox.gameObject.activeSelf);
            Lock(slots[2], true);

            // The locks stay by slot on another hero; only its two skills count, at 30 diamonds.
            MyArrayPage.Instance.CurrHeroKey = "h1";
            skills.RefreshVal();
            // 20 diamonds is below the 30 asked, so confirming gives the not-enough notice and the
            // book count stays at 1.
            GlobalData.Player.CoinAll = 20;
            skills.StudyBook("20003");
            Assert.True(Shown("您锁定了2个技能, 需要花费30个钻石, 是否继续?"));
            UnityHost.Roots.SelectMany(r => r.GetComponentsInChildren<PopupConfirm>()).Single().SendMessage("ConfirmButtonClicked");
            Assert.True(TestGame.Until(() => Shown("您的钻石不足")));
            Assert.Equal(1, GlobalData.Player.Items["20003"]);
        }
    }

    private static BuildingHeaderController Header(TestGame game, BuildingInfoObj.BuildingType type)
    {
        var header = game.Open("Prefab/Building/BuildingHeader").GetComponent<BuildingHeaderController>();
        header.BuildingType = type;
        // UpdateBuildingUi fills the labels for the type just set.
        header.UpdateBuildingUi();
        return header;
    }

    [Fact]
    public void BuildingUpgradeShowsCostAndUpgradesOnServer()
    {
        using (var game = new TestGame().Boot())
        {
            var header = Header(game, BuildingInfoObj.BuildingType.Inn);
            Assert.Equal("Lv8 酒馆", header.LabelTitle.text);
            Assert.Equal("51200", header.LabelNeedGoldNum.text);
            // The inn at level 8 costs 51200 gold to upgrade and needs a level-9 town hall (主城).
            Assert.Equal("Lv9主城", header.LabelUpgradeCondition.text);
            header.OnUpgradeBtnClick();
            Assert.True(TestGame.Until(() => Shown("酒馆升级成功")));
            Assert.Equal("Lv9 酒馆", header.LabelTitle.text);
            Assert.Equal(8800, GlobalData.Player.Gold);
            // After the server upgrade the player has 8800 gold, which is below the next cost of
            // 64800, so that cost is shown with the red [ff0000] tag.
            Assert.Equal("[ff0000]64800", header.LabelNeedGoldNum.text);
        }
    }

    [Fact]
    public void BuildingUpgradeChecksGoldDependenceAndMaxLevel()
    {
        using (var game = new TestGame().Boot())
        {
            var shop = Header(game, BuildingInfoObj.BuildingType.Shop);
            GlobalData.Player.Gold = 10;
            // With 10 gold the upgrade is refused on the client with the not-enough-gold notice.
            shop.OnUpgradeBtnClick();
            Assert.True(Shown("您的金币不足"));

            GlobalData.Player.Gold = 100000;
            // Gold is raised so that only the level rule can refuse. With the shop at level 12,
            // the next level asks for a level-13 town hall: the condition turns red and the click
            // names both levels.
            GlobalData.Player.BuildingInfo.Shop.Level = 12;
            shop.UpdateBuildingUi();
            Assert.Equal("[ff0000]Lv13主城", shop.LabelUpgradeCondition.text);
            shop.OnUpgradeBtnClick();
            Assert.True(Shown("当前主城等级为12, 需要13级主城"));

            var hall = Header(game, BuildingInfoObj.BuildingType.TownHall);
            // The town hall's own condition is on the 主公 level rather than on another building.
            Assert.Equal("Lv13主公", hall.LabelUpgradeCondition.text);
            // At level 60 the header swaps the normal view for the special one, and the click
            // reports the top level.
            GlobalData.Player.BuildingInfo.TownHall.Level = 60;
            hall.UpdateBuildingUi();
            Assert.True(hall.GoSpeical.activeSelf && !hall.GoNormal.activeSelf);
            hall.OnUpgradeBtnClick();
            Assert.True(Shown("建筑已经到达最高级"));
        }
    }
}
