/*
 * Checks the payment flow: the payment page reached through Navigation, the PaymentGateway with
 * its payment lock and result codes, the VIP privilege and gift panels, and the first-charge and
 * charge-reward popups. Each test boots a fresh TestGame. The fake server's OrdersPaid and
 * DuokuApi's NextPaymentSucceeds decide how a payment ends. Shared state such as the gateway's
 * service map, the screen resolution and a config dictionary is changed inside try blocks and put
 * back in finally, so later tests start from the same setup. Results that arrive through callbacks
 * are polled with TestGame.Until.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Payment;
using PopupWindows;
using UI.Payment;
using UnityEngine;
using Xunit;

public class PaymentTests
{
    private static T[] Active<T>() where T : Component
    {
        // Collects components of type T under every UnityHost root, so popups outside the page
        // count too. In Unity, a call without includeInactive skips inactive objects.
        return UnityHost.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
    }

    private static bool Shows(string text)
    {
        return Active<UILabel>().Any(l => l.text == text);
    }

    // The payment page as a person reaches it.
    private static GameObject OpenPage()
    {
        // Goes through Navigation as the buttons do. One tick lets the page be created before it
        // is found by its clone name under the stretch anchor.
        Navigation.Instance.ToPayment();
        TestGame.Tick(1);
        return GameObject.Find("UIRoot/Camera/Anchor_Stretch/Payment(Clone)");
    }

    private static string VipShown(GameObject go)
    {
        // Reads the VIP level text from a UILabel on the given object, for example "VIP3".
        return go.GetComponent<UILabel>().text;
    }

    private static PaymentResult Pay(string itemId)
    {
        PaymentResult result = null;
        // Payment returns whether the payment started. The result comes later through the
        // callback, so the test waits for it.
        Assert.True(PaymentGateway.Payment(PaymentType.Duoku, itemId, r => result = r));
        Assert.True(TestGame.Until(() => result != null));
        return result;
    }

    [Fact]
    public void BuyButtonRegistersPaysAndChecksOrder()
    {
        using (var game = new TestGame().Boot())
        {
            OpenPage();
            Assert.True(TestGame.Until(() => Active<PaymentItemController>().Length == 5));
            var row = Active<PaymentItemController>().Single(r => r.ItemId == "2");
            // With both switches set, the server reports the order as paid and the next Duoku step
            // succeeds. The flow then ends with the success notice and removes its Waiting
            // overlay.
            game.Server.OrdersPaid = true;
            DuokuApi.Instance.NextPaymentSucceeds = true;
            row.gameObject.SendMessage("OnPaymentBtnClick");
            Assert.True(TestGame.Until(() => Shows("购买成功")));
            Assert.Empty(Active<Waiting>());
        }
    }

    [Fact]
    public void PaymentGatewayLockAndFailureCodes()
    {
        using (var game = new TestGame().Boot())
        {
            // QQ is not set up in this game, so Payment throws instead of returning false.
            Assert.Throws<Exception>(() => PaymentGateway.Payment(PaymentType.QQ, "1", r => { }));
            // Without a register-order service name for Duoku, Payment refuses to start. The map
            // is static, so the finally block puts the entry back.
            PaymentGateway.RegisterOrderServiceNameMap.Remove(PaymentType.Duoku);
            try
            {
                Assert.False(PaymentGateway.Payment(PaymentType.Duoku, "1", r => { }));
            }
            finally
            {
                PaymentGateway.RegisterOrderServiceNameMap[PaymentType.Duoku] = "Payment.regOrder";
            }

            // Item 99 fails at order registration and carries the server's code 2301. Item 1
            // registers, but its Duoku step fails with -1. When the Duoku step succeeds but the
            // order is not yet paid, the result is WaitPayment.
            var r1 = Pay("99");
            Assert.Equal(PaymentResultCode.RegisterOrderFailed, r1.Result);
            Assert.Equal(2301, r1.ErrorCode);
            var r2 = Pay("1");
            Assert.Equal(PaymentResultCode.PaymentFailed, r2.Result);
            Assert.Equal(-1, r2.ErrorCode);
            DuokuApi.Instance.NextPaymentSucceeds = true;
            Assert.Equal(PaymentResultCode.WaitPayment, Pay("1").Result);

            // PP's store step never answers: the lock holds for 2 seconds, then a new payment takes over.
            PaymentGateway.Init(PaymentType.PP);
            Assert.True(PaymentGateway.Payment(PaymentType.PP, "1", r => { }));
            Assert.False(PaymentGateway.Payment(PaymentType.Duoku, "1", r => { }));
            // The condition never holds, so this only lets 2.1 seconds of frames pass, which is
            // past the lock's 2 seconds.
            TestGame.Until(() => false, 2.1);
            game.Server.OrdersPaid = true;
            DuokuApi.Instance.NextPaymentSucceeds = true;
            Assert.Equal(PaymentResultCode.Success, Pay("1").Result);

            // A payment that takes over after 2 seconds gets its own result, not the first one's.
            PaymentResult first = null;
            // Item 99 would fail at registration, but the thread sleeps 2.1 seconds without
            // ticking frames, so the first payment's reply is still pending when the second
            // payment takes over.
            Assert.True(PaymentGateway.Payment(PaymentType.Duoku, "99", r => first = r));
            System.Threading.Thread.Sleep(2100);
            var second = Pay("1");
            TestGame.Tick(10);
            // The second payment reports its own failure, and the first callback never runs, even
            // after ten more frames.
            Assert.Equal(PaymentResultCode.PaymentFailed, second.Result);
            Assert.Null(first);
        }
    }

    [Fact]
    public void PaymentPageShowsPricesPromotionAndLayout()
    {
        using (new TestGame().Boot())
        {
            var page = OpenPage();
            var panel = page.GetComponent<PaymentMainController>().PaymentPanelController;
            Assert.True(panel.gameObject.activeSelf);
            Assert.True(TestGame.Until(() => Active<PaymentItemController>().Length == 5));
            var month = Active<PaymentItemController>().Single(r => r.ItemId == "5");
            // Item 5 is the month card, so it is labelled by name instead of by a diamond count.
            Assert.Equal("月卡", month.LabelCoin.text);
            Assert.Equal("钻石月卡", month.LabelDesc.text);
            Assert.Equal("30钻石", Active<PaymentItemController>().Single(r => r.ItemId == "2").LabelGiftCoin.text);
            // The promotion note is on with its date range. The config dates decide whether it
            // shows, as the next test checks.
            Assert.True(panel.PaymentActivityDesc.activeSelf);
            Assert.Equal("活动时间：1月1日0点 - 12月31日23点", panel.Label1Activity.text);

            // The VIP button hides the price panel and shows the privilege panel.
            page.SendMessage("OnVipPrivilegeBtnClick");
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(page.GetComponent<PaymentMainController>().VipPrivilegeController.gameObject.activeSelf);

            // Background height per screen ratio: 16:9, 5:3, 3:2, and 4:3 left as the art has it.
            try
            {
                // Each case is width, height and the expected background height: 16:9 gives 1000,
                // 5:3 gives 920, 3:2 gives 825, and 4:3 keeps the prefab's scale of 1. A fresh
                // prefab is created for each resolution so its layout code reads the new screen.
                foreach (var c in new[] {new[] {1280, 720, 1000}, new[] {800, 480, 920}, new[] {960, 640, 825}, new[] {1024, 768, 1}})
                {
                    Screen.SetResolution(c[0], c[1], true);
                    var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Pages/Payment"));
                    Assert.Equal(c[2], go.GetComponent<ScreenRate_Payment>().SpriteBgAll.localScale.y);
                    UnityEngine.Object.DestroyImmediate(go);
                }
            }
            finally
            {
                Screen.SetResolution(720, 1280, true);
            }
        }
    }

    [Fact]
    public void PromotionNotesFollowConfigDates()
    {
        using (new TestGame().Boot())
        {
            var conf = ConfigUtil.GetConfig<IDictionary>("main/doubleRtnConf");
            // The config dictionary is shared, so a Hashtable copy is kept and written back in
            // finally.
            var saved = new Hashtable(conf);
            var hour = DateTime.Now;
            // Dates use the yyMMddHH format, so they have hour precision. at(0) is the current
            // hour, which counts as started, and at(1) is the next hour, which has not started.
            Func<int, string> at = h => hour.AddHours(h).ToString("yyMMddHH");
            try
            {
                // open, start, end (hours from now), promotion shown
                foreach (var c in new object[][] {
                    new object[] {true, 0, 1, true}, new object[] {true, 1, 2, false},
                    new object[] {true, -2, -1, false}, new object[] {false, -1, 1, false}})
                {
                    conf["open"] = c[0];
                    conf["startDt"] = at((int)c[1]);
                    conf["endDt"] = at((int)c[2]);
                    var page = OpenPage();
                    var panel = page.GetComponent<PaymentMainController>().PaymentPanelController;
                    Assert.Equal((bool)c[3], panel.PaymentActivityDesc.activeSelf);
                    Assert.Equal(!(bool)c[3], panel.PaymentNormalDesc.activeSelf);
                    // Going back to the main page means the next OpenPage builds a new page that
                    // reads the changed config.
                    Navigation.Instance.DisplayMainPage();
                    TestGame.Tick(1);
                }
            }
            finally
            {
                foreach (DictionaryEntry e in saved)
                    conf[e.Key] = e.Value;
            }
        }
    }

    [Fact]
    public void VipPrivilegeShowsProgressAndSizedRows()
    {
        using (new TestGame().Boot())
        {
            var page = OpenPage();
            page.SendMessage("OnVipPrivilegeBtnClick");
            var vip = page.GetComponent<PaymentMainController>().VipPrivilegeController;
            Assert.True(vip.GoNextRequire.activeSelf);
            // The player has 1200 of the 2000 needed for the next level, so the bar shows 1200 /
            // 2000 = 0.6 and 2000 - 1200 = 800 is still to charge.
            Assert.Equal(0.6f, vip.SliderProgressBar.sliderValue, 3);
            Assert.Equal("1200/2000", vip.LabelProgressDesc.text);
            Assert.Equal("800", vip.LabelRequireCoinNum.text);
            Assert.Equal("VIP" + GlobalData.Player.Vip, VipShown(vip.VipCurrent));
            Assert.Equal("VIP" + (GlobalData.Player.Vip + 1), VipShown(vip.VipTarget));

            var rows = Active<VipPrivilegeItem>().ToDictionary(r => r.name, r => r.SpriteBg.transform.localScale.y);
            // There is one row per VIP level, and each row is named by its level.
            Assert.Equal(11, rows.Count);
            // Font size 20 in a 300-wide line: 15 characters a line, 20 high, plus 70.
            Assert.All(Active<VipPrivilegeItem>(), r => Assert.Equal(Mathf.Ceil(r.LabelPrivilegeDesc.text.Length / 15f) * 20 + 70, rows[r.name]));
            // Level 4 has the longer text, so its background is taller.
            Assert.True(rows["0"] < rows["4"]);
            Assert.All(Active<VipPrivilegeItem>(), r => Assert.Equal("VIP" + r.name, VipShown(r.Vip)));
        }
    }

    [Fact]
    public void VipPrivilegeAtAndBelowMaxLevel()
    {
        using (new TestGame().Boot())
        {
            var vip = OpenPage().GetComponent<PaymentMainController>().VipPrivilegeController;
            vip.gameObject.SetActive(true);
            // At VIP 9 the next target is 200000. At levels 10 and 11 the next-level block hides
            // and the max-level block shows.
            GlobalData.Player.Vip = 9;
            vip.UpdateUi();
            Assert.True(vip.GoNextRequire.activeSelf);
            Assert.Equal("1200/200000", vip.LabelProgressDesc.text);
            foreach (var level in new[] {10, 11})
            {
                GlobalData.Player.Vip = level;
                vip.UpdateUi();
                Assert.False(vip.GoNextRequire.activeSelf);
                Assert.True(vip.MaxVipGo.activeSelf);
            }
        }
    }

    [Fact]
    public void VipGiftsClaimableByLevelOnce()
    {
        using (new TestGame().Boot())
        {
            var page = OpenPage();
            page.SendMessage("OnVipGiftBtnClick");
            var rows = Active<VipGiftItemController>().OrderBy(r => r.GiftItemId).ToArray();
            // The gift ids run from 33001 to 33008, one for each VIP level from 1 to 8, in id
            // order.
            Assert.Equal(Enumerable.Range(33001, 8), rows.Select(r => r.GiftItemId));
            // The first gift is already claimed, the next two can be fetched and the fourth is
            // disabled.
            Assert.Equal(new[] {false, true, true, false}, rows.Take(4).Select(r => r.ButtonFetch.isEnabled));
            Assert.Equal(Enumerable.Range(1, 8).Select(v => "VIP" + v), rows.Select(r => VipShown(r.Vip)));
            Assert.Equal("已领取", rows[0].ButtonFetch.GetComponentInChildren<UILabel>().text);

            // Fetching opens a reward dialog, disables the button, relabels it as claimed and
            // records the id in ReceivedVipGifts.
            rows[1].gameObject.SendMessage("OnFetchBtnClick");
            Assert.True(TestGame.Until(() => Active<PopupRewardDialogController>().Length == 1));
            Assert.False(rows[1].ButtonFetch.isEnabled);
            Assert.Equal("已领取", rows[1].ButtonFetch.GetComponentInChildren<UILabel>().text);
            Assert.Contains(33002, GlobalData.Player.ReceivedVipGifts);
        }
    }

    [Fact]
    public void FirstChargeCollectsThenLeadsToPayment()
    {
        using (new TestGame().Boot())
        {
            // While the first-charge gift is unclaimed, the button reads 领取 (collect) and every
            // reward slot holds an item.
            PopupFirstCharge.Show();
            Assert.True(TestGame.Until(() => Active<PopupFirstCharge>().Length == 1));
            TestGame.Tick(1);
            var pop = Active<PopupFirstCharge>()[0];
            Assert.Equal("领取", pop.CollectText.text);
            Assert.All(pop.Rewards, r => Assert.NotNull(r.RewardItem));
            pop.CollectBtnMsg.gameObject.SendMessage("OnClick");
            Assert.True(TestGame.Until(() => Active<PopupRewardDialogController>().Length == 1));
            Assert.False(GlobalData.Player.CanGetFirstChargeGift);

            // Once the gift is claimed, the same popup reads 充值 (charge) and its button leads to
            // the payment page.
            PopupFirstCharge.Show();
            Assert.True(TestGame.Until(() => Active<PopupFirstCharge>().Length == 1));
            pop = Active<PopupFirstCharge>()[0];
            Assert.Equal("充值", pop.CollectText.text);
            pop.CollectBtnMsg.gameObject.SendMessage("OnClick");
            Assert.True(TestGame.Until(() => Navigation.currentPageName == "Prefab/Pages/Payment"));
        }
    }

    [Fact]
    public void ChargeRewardsOpensClosesAndUnloads()
    {
        using (new TestGame().Boot())
        {
            const string path = "Prefab/Popups/PopupChargeReward";
            MessageBox.ButtonType? closed = null;
            PopupChargeRewards.Popup(b => closed = b);
            Assert.True(TestGame.Until(() => Active<PopupChargeRewards>().Length == 1));
            // ResourceLoader keeps loaded prefabs in its private _cachedResources field.
            // Reflection reads that field to show the popup's prefab stays cached while the popup
            // is open.
            var cached = (IDictionary)typeof(ResourceLoader).GetField("_cachedResources", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GlobalData.GlobalGameObject.GetComponent<ResourceLoader>());
            Assert.True(cached.Contains(path));

            // The back button reports Cancel to the callback. One more frame removes the popup,
            // and its prefab leaves the cache.
            Active<PopupChargeRewards>()[0].OnBackBtnClicked();
            Assert.True(TestGame.Until(() => closed == MessageBox.ButtonType.Cancel));
            TestGame.Tick(1);
            Assert.Empty(Active<PopupChargeRewards>());
            Assert.False(cached.Contains(path));
        }
    }
}
