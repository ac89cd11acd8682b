/*
 * Checks the start-up path. A booted game has its server address, player, message controller, task
 * manager and payment type set, and its main-page ticker fills with text. With the server stopped,
 * the game loader ends by showing a failure label.
 */
using System.Linq;
using Common;
using Payment;
using TaskLib;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsPlayerLuaTasksAndShowsMainPageWithTicker()
    {
        using (new TestGame().Boot())
        {
            Assert.Equal("http://127.0.0.1", GlobalData.ServerUrl.Substring(0, 16));
            Assert.NotNull(GlobalData.Player);
            Assert.NotNull(GlobalData.MessageController);
            Assert.NotNull(TaskManagerFactory.CurrentManager);
            Assert.Equal(PaymentType.Duoku, GlobalData.CurrentPaymentType);
            var ticker = GameObject.Find("UIRoot/Camera/Anchor_Stretch/MainPage(Clone)/MsgLabel").GetComponent<UILabel>();
            Assert.True(TestGame.Until(() => ticker.text.Contains("说")), ticker.text);
        }
    }

    [Fact]
    public void AllGameCentresFailingShowsSystemConfirm()
    {
        using (var game = new TestGame())
        {
            game.Server.Stop();
            new GameObject("GameLoader").AddComponent<GameLoader>();
            // Labels on every root are searched, inactive ones included. If the failure text never
            // appears, the logged errors become the assertion message.
            Assert.True(TestGame.Until(() => UnityHost.Roots.Any(r => r.GetComponentsInChildren<UILabel>(true)
                .Any(l => l.text == "连接游戏中心失败."))), string.Join("; ", UnityHost.Errors));
        }
    }
}
