/*
 * Drives the client's resource loading, Lua bridge, file helpers, pop-ups, config lookups and UI
 * controls inside a TestGame. The game is booted when a test needs the server, pages and globals,
 * and left unbooted when files and config are enough. Asynchronous work is awaited by polling a
 * condition with TestGame.Until, and frame-driven behavior is advanced with TestGame.Tick. Objects
 * spawned at run time are found under the stretch anchor by exact name, including Unity's
 * "(Clone)" suffix. Global settings a test changes, such as log level, time scale and screen
 * resolution, are put back by that test itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using LuaInterface;
using DataObj;
using Payment;
using PopupWindows;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ResourceTests
{
    private static GameObject Stretch
    {
        get { return GlobalUtils.GetStretchGameObject(); }
    }

    /// <summary>
    /// Searches the parent and all its descendants and returns the first object with exactly this
    /// name, or null. The overload used skips inactive objects, so a hidden clone counts as absent.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        return parent.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    // The effects load their bundles (with the shared atlas), show, end and unload; a kept copy serves offline.
    [Fact]
    public void UpgradeSynthesisAndEquipEffectsPlayFromBundles()
    {
        using (var game = new TestGame().Boot())
        {
            // Each key is both the prefab name, whose instance is "key(Clone)", and the bundle
            // file "key.unity3d" that is checked after the effect ends.
            var plays = new Dictionary<string, Action>
            {
                { "UpgradeConstruction", GameAnimationEffect.PlayConstructionUpgradeAnim },
                { "UpgradePlayer", GameAnimationEffect.PlayPlayerUpgradeAnim },
                { "SynthesizeHero", GameAnimationEffect.PlayHeroSynthesisAnim }
            };
            foreach (var play in plays)
            {
                play.Value();
                // anim is assigned inside the polled lambda so that the found instance is still at
                // hand once Until returns.
                GameObject anim = null;
                Assert.True(TestGame.Until(() => (anim = Child(Stretch, play.Key + "(Clone)")) != null), play.Key);
                Assert.Equal(Vector3.one * 2, anim.transform.localScale);
                Assert.Equal(Constants.REWARD_WINDOW_CENTER, anim.transform.localPosition);
                // No waiting indicator may appear while a bundle-backed effect plays.
                Assert.Null(Child(Stretch, "Waiting(Clone)"));
                // Unity's overloaded == makes a destroyed object compare equal to null, so this
                // waits for the effect to remove itself.
                Assert.True(TestGame.Until(() => anim == null), play.Key + " did not end");
                // The bundle file stays on disk after the effect is unloaded, and the offline step
                // at the end relies on this kept copy.
                Assert.True(File.Exists(Path.Combine(GlobalData.BundleLocalRoot, play.Key + ".unity3d")));
            }

            // The effect is parented to the object passed in. The card sits under Stretch so that
            // Child can reach the effect, and the offset and scale are local to the card.
            var hero = new GameObject("HeroCard");
            GlobalUtils.AddGameObjectChild(hero, Stretch, true);
            EquipUpgradeEffect.Display(hero);
            GameObject effect = null;
            Assert.True(TestGame.Until(() => (effect = Child(hero, "EquipUpgradeEffect(Clone)")) != null));
            Assert.Equal(new Vector3(0, 0, -20), effect.transform.localPosition);
            Assert.Equal(Vector3.one * 1.5f, effect.transform.localScale);
            Assert.True(TestGame.Until(() => effect == null));

            // With the server stopped the bundle can't be downloaded again, so finding the clone
            // shows that the copy under BundleLocalRoot was loaded.
            game.Server.Stop();
            GameAnimationEffect.PlayConstructionUpgradeAnim();
            Assert.True(TestGame.Until(() => Child(Stretch, "UpgradeConstruction(Clone)") != null), "kept copy not used");
        }
    }

    // Fault: shared dependencies stay loaded until their last user is unloaded; Unload counts references.
    [Fact]
    public void ResourceLoaderCountsReferencesOfSharedDependencies()
    {
        using (var game = new TestGame().Boot())
        {
            IAssetBundle construction = null, player = null, atlas = null;
            ResourceLoader.LoadSceneAsync("UpgradeConstruction", b => construction = b);
            ResourceLoader.LoadSceneAsync("UpgradePlayer", b => player = b);
            Assert.True(TestGame.Until(() => construction != null && player != null));
            // The atlas is requested directly, after both scenes have loaded, only to watch its
            // mainAsset as its users are unloaded.
            var op = new BundleOperation();
            op.AddRequest("EffectAtlas", false);
            BundleManager.GetAssetbundleAsync(op, null, r => atlas = r.Bundles[0]);
            Assert.True(TestGame.Until(() => atlas != null));

            // Unloading one of the two users clears that scene's asset but leaves the atlas, since
            // the other scene still uses it.
            ResourceLoader.UnloadImmediate("UpgradeConstruction");
            Assert.Null(construction.mainAsset);
            Assert.NotNull(atlas.mainAsset);
            // Unload also accepts an instance of a loaded asset and finds its bundle from it.
            // Releasing this last user drops the atlas as well.
            ResourceLoader.UnloadImmediate((GameObject)Object.Instantiate(player.mainAsset));
            Assert.Null(atlas.mainAsset);

            Object hero = null;
            var calls = 0;
            // Trace of calls: the first load is awaited. The second and third loads find the
            // bundle loaded and call back at once, so calls is 2 without waiting, and the single
            // Unload between them does not release it. The three later unloads do release it, so
            // the last load must fetch again and its callback has not run when checked.
            ResourceLoader.LoadAsync("SynthesizeHero", o => hero = o);
            Assert.True(TestGame.Until(() => hero != null));
            ResourceLoader.LoadAsync("SynthesizeHero", o => calls++);
            ResourceLoader.Unload("SynthesizeHero");
            ResourceLoader.LoadAsync("SynthesizeHero", o => calls++);
            Assert.Equal(2, calls);
            for (var i = 0; i < 3; i++)
                ResourceLoader.Unload("SynthesizeHero");
            ResourceLoader.LoadAsync("SynthesizeHero", o => calls++);
            Assert.Equal(2, calls);

            LoadMultipleResult result = null;
            // A name with no bundle doesn't stop the batch. The result still arrives, flagged as
            // not error-free, with null in the failing name's slot, so Objs lines up with the
            // requested names.
            ResourceLoader.LoadMultipleAsync(new[] { "UpgradePlayer", "NoSuchBundle" }, r => result = r);
            Assert.True(TestGame.Until(() => result != null));
            Assert.False(result.CompleteWithoutError);
            Assert.Null(result.Objs[1]);
        }
    }

    // A Lua class behind a LuaBehaviour gets its life cycle; static calls, GenericFactory,
    // messages to objects without Lua and the payment gateway's Lua entry.
    [Fact]
    public void LuaBehaviourLifeCycleStaticCallsAndPaymentEntry()
    {
        using (var game = new TestGame().Boot())
        {
            // The probe source is passed to a chunk compiled by Lua's global load. Calling that
            // chunk with the text as ... compiles and runs the probe and stores the returned class
            // in package.loaded as TestProbe.
            var probe = File.ReadAllText(Path.Combine(TestGame.Root, "tests", "TestProbe.lua"));
            ((LuaFunction)MonoLua.CallLuaStatic("_G", "load", "package.loaded.TestProbe = load(...)()")[0]).Call(probe);
            // This is set before AddComponent because Unity runs Awake inside AddComponent on an
            // active object, and the behaviour must already know which Lua class to bind.
            LuaBehaviour.PresetLuaClassName = "TestProbe";
            var go = new GameObject("Probe");
            go.AddComponent<LuaBehaviour>();
            // Two ticks give one Start and two Updates, and deactivating adds one OnDisable, which
            // matches the expected counts 1,1,1,2,1.
            TestGame.Tick(2);
            go.SetActive(false);
            Func<string, int> count = n => Convert.ToInt32(go.CallLuaBehaviour("Count", n)[0]);
            Assert.Equal(new[] { 1, 1, 1, 2, 1 }, new[] { "Awake", "OnEnable", "Start", "Update", "OnDisable" }.Select(count));

            Assert.Equal(5, Convert.ToInt32(MonoLua.CallLuaStatic("TestProbe", "Add", 2, 3)[0]));
            var made = MonoLua.CallLuaStatic("TestProbe", "Factory");
            Assert.Equal(2, Convert.ToInt32(made[0]));
            Assert.Equal(ConfigUtil.GetConfig<List<object>>("task/tasks").Count, Convert.ToInt32(made[1]));

            var tabs = game.Open("Prefab/Component/TabGroup").GetComponent<TabGroupButtons>();
            // The tab button has no Lua class, so CallLuaBehaviour returns null. The button still
            // becomes Selected, so the message reached its C# OnClick.
            Assert.Null(tabs.switchBtns[1].gameObject.CallLuaBehaviour("OnClick"));
            Assert.Equal(SwitchButtonComp.ButtonType.Selected, tabs.switchBtns[1].ButtonStatus);
            tabs.gameObject.CallLuaBehaviour("RefreshUi", 3);
            Assert.Empty(UnityHost.Errors);

            // Pay returns true when the request is started. The outcome arrives later and is read
            // back from Lua through Paid until it is a PaymentResult.
            Assert.Equal(true, MonoLua.CallLuaStatic("TestProbe", "Pay", "1")[0]);
            PaymentResult paid = null;
            Assert.True(TestGame.Until(() => (paid = MonoLua.CallLuaStatic("TestProbe", "Paid")[0] as PaymentResult) != null));
            Assert.Equal(PaymentResultCode.PaymentFailed, paid.Result);
            Assert.Equal(-1, paid.ErrorCode);
        }
    }

    // Byte files and directory delete, the space and log-out pop-ups, VIP lookups.
    [Fact]
    public void ClientFilesSpaceAndLogoutPopupsAndVipLookups()
    {
        using (var game = new TestGame().Boot())
        {
            var dir = Path.Combine(Application.persistentDataPath, "files", "sub");
            // WriteFile creates the missing files and sub folders before writing.
            GLUtils.WriteFile(dir + "/data.bin", new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "data.bin")));
            // Deleting the parent folder also removes the subfolder and its file.
            GLUtils.DeleteDirectory(Path.GetDirectoryName(dir));
            Assert.False(Directory.Exists(dir));

            var continued = false;
            GLUtils.PopupNoEnoughSpaceWarning(() => continued = true);
            var pop = PopupSystemConfirm.Instance;
            Assert.True(pop.gameObject.activeInHierarchy);
            Assert.Equal("系统空间不足, 继续游戏可能会出现未知问题.", pop.Message.text);
            Assert.Equal("去清理", pop.ConfirmButton.text);
            // Confirming runs the given callback and destroys the pop-up, so Instance becomes
            // null.
            pop.SendMessage("ConfirmButtonClicked");
            Assert.True(continued);
            Assert.Null(PopupSystemConfirm.Instance);

            GLUtils.PopupLoggedoutMessage();
            Assert.Equal("注销成功, 请重启游戏并登录.", PopupSystemConfirm.Instance.Message.text);
            // Closing this pop-up requests that the app quit, instead of only closing the pop-up.
            PopupSystemConfirm.Instance.SendMessage("CloseButtonClicked");
            Assert.True(UnityHost.QuitRequested);

            // At VIP level 3 these come from the VIP maps in config; the config test reads the
            // same 0.15 directly.
            GlobalData.Player.Vip = 3;
            Assert.Equal(2, VipUtils.GetVipArenaMapNum());
            Assert.Equal(0.15f, VipUtils.GetVipCopyExpMapNum());
        }
    }

    // Fault: the encrypted text round trip trims, and reading a missing or unencrypted file gives null.
    [Fact]
    public void EncryptedTextFilesRoundTripAndBadReads()
    {
        using (new TestGame())
        {
            var dir = Path.Combine(Application.persistentDataPath, "text");
            // The leading spaces and trailing newline are written as well, and the stored file
            // doesn't hold the text in readable form. Reading it back gives the trimmed JSON.
            GLUtils.WriteFileAsText(dir + "/a.txt", Encoding.UTF8.GetBytes("  {\"名\":1}\n"));
            Assert.DoesNotContain("名", File.ReadAllText(dir + "/a.txt"));
            // Reading accepts a backslash separator for the same file.
            Assert.Equal("{\"名\":1}", GLUtils.ReadAsText(dir + "\\a.txt"));
            Assert.Null(GLUtils.ReadAsText(dir + "/missing.txt"));
            File.WriteAllText(dir + "/plain.txt", "not encrypted");
            // A file not written by WriteFileAsText reads as null, the same as a missing file,
            // rather than throwing.
            Assert.Null(GLUtils.ReadAsText(dir + "/plain.txt"));
            GLUtils.DeleteDirectory(dir);
            // The second delete, of a folder that no longer exists, must not throw.
            GLUtils.DeleteDirectory(dir);
            Assert.False(Directory.Exists(dir));
        }
    }

    // Fault: each log and cache level, and the 210 MB free-space edge.
    [Fact]
    public void LogAndCacheLevelsAndFreeSpaceEdge()
    {
        using (new TestGame())
        {
            try
            {
                // LogLevel maps to GameLog.Mode flags: 1 keeps errors and warnings, -1 keeps
                // errors only, and 0 adds plain logs.
                GLUtils.LogLevel = 1;
                Assert.Equal(GameLog.LogType.Error | GameLog.LogType.Warning, GameLog.Mode);
                GLUtils.LogLevel = -1;
                Assert.Equal(GameLog.LogType.Error, GameLog.Mode);
            }
            finally
            {
                // This is restored in finally so that a failed assertion can't leave later code
                // with reduced logging.
                GLUtils.LogLevel = 0;
            }
            Assert.Equal(GameLog.LogType.Error | GameLog.LogType.Warning | GameLog.LogType.Log, GameLog.Mode);

            var cached = Path.Combine(GlobalData.UnityCacheRoot, "c.bin");
            var bundle = Path.Combine(GlobalData.BundleLocalRoot, "b.unity3d");
            // Both files are rewritten before each pass. Level 2 clears neither file, level 1
            // clears only the cached file, and level 0 clears the bundle as well.
            foreach (var level in new[] { 2, 1, 0 })
            {
                GLUtils.WriteFile(cached, new byte[1]);
                GLUtils.WriteFile(bundle, new byte[1]);
                GLUtils.CacheLevel = level;
                GLUtils.ClearCache();
                Assert.Equal(level == 2, File.Exists(cached));
                Assert.Equal(level != 0, File.Exists(bundle));
            }

            // 220200960 bytes is 210 × 1048576, exactly 210 MB. Adding 10486 bytes gives
            // 210.0100002 MB, which must come back as exactly 210.01, so the result is rounded to
            // two decimals.
            Assert.Equal(210.0, GLUtils.ConvertToMb(220200960));
            Assert.Equal(210.01, GLUtils.ConvertToMb(220200960 + 10486));
            // IsSpaceEnough is true only when free space is strictly above 210 MB.
            Assert.Equal(GLUtils.ConvertToMb(Caching.spaceFree) > 210.0, GLUtils.IsSpaceEnough);
        }
    }

    // Fault: missing config paths give the default; GetValue copes with a null dictionary and bad values.
    [Fact]
    public void MissingConfigPathsAndNullDictionaryGiveDefaults()
    {
        using (new TestGame())
        {
            Assert.Equal(0.15f, ConfigUtil.GetConfig<float>("main/vip/vipCopyExpMap/3"));
            // An absent key 11, a non-numeric key and a missing map all fall back: to the type's
            // default when no default is passed, otherwise to the one supplied.
            Assert.Equal(0, ConfigUtil.GetConfig<int>("main/vip/vipArenaMap/11"));
            Assert.Equal(-1, ConfigUtil.GetConfig("main/vip/vipArenaMap/x", -1));
            Assert.Equal(7, ConfigUtil.GetConfig("main/vip/noSuchMap/3", 7));
            Assert.Equal(0, ConfigUtil.GetConfig<int>("main/vipPreviligeList"));
            // A missing file gives null for a reference type.
            Assert.Null(ConfigUtil.GetConfig<IDictionary>("noSuchFile/a"));
            Assert.Single(ConfigUtil.GetConfig<List<object>>("bundleDependency/Prefab/Component/Anim/EquipUpgradeEffect"));

            IDictionary none = null;
            // GetValue is an extension method, so it can be called on a null dictionary, and it
            // returns the type's default.
            Assert.Equal(0, none.GetValue<int>("vip"));
            var dict = new Hashtable { { "n", "12" }, { "s", "abc" } };
            // String values are converted: "12" becomes 12, "abc" can't be converted and gives 0,
            // and a missing key gives null for string.
            Assert.Equal(12, dict.GetValue<int>("n"));
            Assert.Equal(0, dict.GetValue<int>("s"));
            Assert.Null(dict.GetValue<string>("x"));
        }
    }

    /// <summary>
    /// Records the notice delivered by the ShowEventDetail message. A private method is enough
    /// because Unity finds message targets by name.
    /// </summary>
    private class DetailReceiver : MonoBehaviour
    {
        public ActivityNoticeObj Shown;

        private void ShowEventDetail(ActivityNoticeObj notice)
        {
            Shown = notice;
        }
    }

    // Tab buttons, option pop-up, leaderboard row, reward item and event list item.
    [Fact]
    public void ControlsTabsOptionsRowRewardAndEventItem()
    {
        using (var game = new TestGame().Boot())
        {
            var btns = game.Open("Prefab/Component/TabGroup").GetComponent<TabGroupButtons>().switchBtns;
            Assert.Equal(SwitchButtonComp.ButtonType.Selected, btns[0].ButtonStatus);
            // Clicking the same tab twice must leave it selected. The clicked tab ends with status
            // 0 and the other two with 1, and only the first of its two sequence objects is shown.
            btns[2].SendMessage("OnClick");
            btns[2].SendMessage("OnClick");
            Assert.Equal(new[] { 1, 1, 0 }, btns.Select(b => (int)b.ButtonStatus));
            Assert.True(btns[2].ButtonSeqs[0].activeSelf && !btns[2].ButtonSeqs[1].activeSelf);

            var opts = (GameObject)Object.Instantiate(Resources.Load("Prefab/Popups/PopupWithOpts"));
            var pop = opts.GetComponent<PopupWithOpts>();
            // The options are built by hand under OptionSwitcher, each with a label and a button,
            // for the pop-up to fill.
            var options = new List<UIButton>();
            for (var i = 0; i < 2; i++)
            {
                var o = new GameObject("Option" + i);
                o.transform.parent = pop.OptionSwitcher.transform;
                o.AddComponent<UILabel>();
                options.Add(o.AddComponent<UIButton>());
            }
            pop.OptionDescs = new List<string> { "月卡", "钻石" };
            // One frame lets the pop-up write OptionDescs into the option labels, in order.
            TestGame.Tick(1);
            Assert.Equal("钻石", options[1].GetComponent<UILabel>().text);
            // Clicking an option disables that option and enables the others.
            pop.OptionClicked(options[1].gameObject);
            Assert.Equal(new[] { true, false }, options.Select(b => b.isEnabled));

            var row = game.Open("Prefab/Component/RankItem").GetComponent<ItemMnanger>();
            row.DiamondCount = 250;
            Assert.Equal("x250", row.ItemDiamondCountLab.text);

            var reward = game.Open("Prefab/Component/RewardItem").GetComponent<RewardItemController>();
            // Item 10003 with count 5 gives a colored name with a count line and the Border_Item_4
            // frame. Its icon texture loads asynchronously, so the test polls for a UITexture
            // holding a texture.
            reward.RewardItem = RewardItemObj.CreateFromItem("10003", 5);
            Assert.Equal("[c800ff]法师\nX5[-]", reward.ItemDetails.text);
            Assert.Equal("Border_Item_4", reward.ItemFrame.spriteName);
            Assert.True(TestGame.Until(() => reward.ItemIcon.GetComponent<UITexture>() != null &&
                                             reward.ItemIcon.GetComponent<UITexture>().mainTexture != null));
            // With a count of 0, the count line is left out and the color tag changes.
            reward.RewardItem = RewardItemObj.CreateFromItem("40001", 0);
            Assert.Equal("[ffffff]铁剑[-]", reward.ItemDetails.text);

            // The receiver is added to Stretch so it gets the ShowEventDetail message that
            // GoToDetail sends.
            var receiver = Stretch.AddComponent<DetailReceiver>();
            var item = game.Open("Prefab/Component/EventListItem").GetComponent<EventListItem>();
            var notice = new ActivityNoticeObj(new Dictionary<string, object> { { "title", "活动" }, { "thumbnail", "event.png" } });
            item.Init(notice);
            // Init loads the thumbnail into TitleTexture asynchronously.
            Assert.True(TestGame.Until(() => item.TitleTexture.mainTexture != null));
            item.GoToDetail();
            // The same notice instance is passed through, not a copy.
            Assert.Same(notice, receiver.Shown);
        }
    }

    // Back key, touch sparkle, camera orbit and the task screen's layout.
    [Fact]
    public void BackKeyTouchSparkleCameraOrbitAndTaskLayout()
    {
        using (var game = new TestGame().Boot())
        {
            // One frame is ticked after each Escape so the handler runs before the next assertion.
            Action back = () => { UnityHost.PressKey(KeyCode.Escape); TestGame.Tick(1); };
            Navigation.Instance.ToPayment();
            // From the payment page, back returns to the main page. On the main page it opens the
            // quit confirmation, and pressing back again closes that without quitting.
            back();
            Assert.Equal("Prefab/MainPage/MainPage", Navigation.currentPageName);
            back();
            Assert.Equal("确定要退出游戏吗?", PopupSystemConfirm.Instance.Message.text);
            Assert.Equal("继续游戏", PopupSystemConfirm.Instance.ConfirmButton.text);
            Assert.Equal("退出游戏", PopupSystemConfirm.Instance.CancelButton.text);
            back();
            Assert.Null(PopupSystemConfirm.Instance);
            back();
            // The confirm button here continues the game, so it closes the pop-up and no quit is
            // requested.
            PopupSystemConfirm.Instance.SendMessage("ConfirmButtonClicked");
            Assert.Null(PopupSystemConfirm.Instance);
            Assert.False(UnityHost.QuitRequested);

            // The touch effect lives on one of the root objects and stays idle until a touch
            // begins.
            var effect = UnityHost.Roots.Select(r => r.GetComponent<TouchEffect>()).First(t => t != null).Effect;
            Assert.False(effect.isPlaying);
            UnityHost.AddTouch(new Vector2(100, 200), TouchPhase.Began, Vector2.zero);
            TestGame.Tick(1);
            Assert.True(effect.isPlaying);
            // The effect is placed at the touch's world point, moved back by 95 percent of the
            // camera's far clip distance, and checked to three decimals.
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector2(100, 200)).z - Camera.main.farClipPlane * 0.95f,
                         effect.transform.position.z, 3);
            var first = effect.transform.position;
            UnityHost.AddTouch(new Vector2(600, 900), TouchPhase.Began, Vector2.zero);
            TestGame.Tick(1);
            // A touch further right and up on screen moves the effect right and up in the world.
            Assert.True(effect.transform.position.x > first.x && effect.transform.position.y > first.y);
            // A zero time scale stops the effect. The scale is set back to 1 so the rest of the
            // test runs frames normally.
            Time.timeScale = 0f;
            TestGame.Tick(1);
            Assert.False(effect.isPlaying);
            Time.timeScale = 1f;

            var target = new GameObject("Target");
            target.transform.position = new Vector3(1, 2, 3);
            var orbit = new GameObject("OrbitCamera").AddComponent<SurroundObject>();
            orbit.Target = target;
            // The orbit camera starts 20 units from the target along x: 1 + 20 = 21.
            TestGame.Tick(1);
            Assert.Equal(21f, orbit.transform.position.x, 3);
            // Dragging by -100 pixels in y raises the camera. The expected y is the target's 2
            // plus 20 × √0.75 ≈ 17.32, about 19.32.
            UnityHost.AddTouch(Vector2.zero, TouchPhase.Moved, new Vector2(0, -100));
            TestGame.Tick(1);
            Assert.Equal(2f + 20f * (float)Math.Sqrt(0.75), orbit.transform.position.y, 3);
            // The orbit starts from the target's yaw: turned 90 degrees, the camera is 20 behind it on z.
            target.transform.rotation = Quaternion.Euler(0, 90, 0);
            var turned = new GameObject("TurnedCamera").AddComponent<SurroundObject>();
            turned.Target = target;
            TestGame.Tick(1);
            Assert.Equal(3f - 20f, turned.transform.position.z, 3);

            try
            {
                // The task page lays itself out from the screen size, and these are the values for
                // 640 by 960. The finally block puts back 720 by 1280 for later tests.
                Screen.SetResolution(640, 960, true);
                var task = game.Open("Prefab/Pages/Task").GetComponent<ScreenRate_Task>();
                Assert.Equal(new Vector4(360, -35, 720, 675), task.panel.clipRange);
                Assert.Equal(new Vector3(307, 377, -2), task.BackToMainButton.localPosition);
            }
            finally
            {
                Screen.SetResolution(720, 1280, true);
            }
        }
    }
}
