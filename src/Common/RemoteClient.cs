using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataObj;
using RemoteService;

namespace Common
{
    // One game-server service per method. What a successful answer changes is applied to
    // GlobalData.Player before the caller's handler runs.
    public class RemoteClient
    {
        private static RemoteClient _instance;
        // Id of the newest chat message fetched, so the next fetch asks only for newer ones.
        private int _lastMsgId;

        public static RemoteClient Instance
        {
            get { return _instance ?? (_instance = new RemoteClient()); }
        }

        private void Call(string service, Dictionary<string, object> param, ResultHandler apply, ResultHandler handler)
        {
            RemoteServiceManager.Instance.InvokeService(new RemoteServiceRequest(service, param, result =>
            {
                if (result.IsSuccess && apply != null)
                {
                    apply(result);
                }
                if (handler != null)
                {
                    handler(result);
                }
            }));
        }

        private static IDictionary DataOf(RemoteServiceResponseResult result)
        {
            return result.Data as IDictionary;
        }

        public void LoadPlayer(ResultHandler handler)
        {
            Call("Player.load", null, r => GlobalData.Player = new PlayerObj(DataOf(r)), handler);
        }

        // Answers the rewards as item id to quantity.
        public void GetFirstChargeGift(ResultHandler handler)
        {
            Call("Activity.firstChargeGift", null, r =>
            {
                GlobalData.Player.CanGetFirstChargeGift = false;
                GlobalData.Player.AddItems(DataOf(r));
            }, handler);
        }

        public void GetActivityAwdByCdkey(string cdkey, ResultHandler handler)
        {
            Call("Activity.cdkey", new Dictionary<string, object> {{"cdkey", cdkey}},
                r => GlobalData.Player.AddItems(DataOf(r)), handler);
        }

        public void ReceiveVipGift(int giftId, ResultHandler handler)
        {
            Call("Payment.vipGift", new Dictionary<string, object> {{"giftId", giftId}}, r =>
            {
                GlobalData.Player.ReceivedVipGifts.Add(giftId);
                GlobalData.Player.AddItems(DataOf(r));
            }, handler);
        }

        // Answers a list of {"id", "money", "num", "extra", "name", "itemName", "type"}.
        public void GetPriceConfig(ResultHandler handler)
        {
            Call("Payment.priceList", null, null, handler);
        }

        // Answers {"result": learnt or raised, "hero": the hero, "coin", "totalCostCoin", "bookLeft"}.
        public void StudySkill(string bookKey, HeroObj hero, IList<SkillObj> lockedSkills, ResultHandler handler)
        {
            var param = new Dictionary<string, object>
            {
                {"heroId", hero.Id},
                {"bookId", bookKey},
                {"locked", lockedSkills.Select(s => s.ReferId).ToList()}
            };
            Call("Hero.studySkill", param, r =>
            {
                var data = DataOf(r);
                hero.InitData(data.GetValue<IDictionary>("hero"));
                GlobalData.Player.CoinAll = data.GetValue<int>("coin");
                GlobalData.Player.TotalCostCoin = data.GetValue<int>("totalCostCoin");
                GlobalData.Player.Items[bookKey] = data.GetValue<int>("bookLeft");
            }, handler);
        }

        // Answers {"type", "level", "gold"}: the building's new level and the gold left.
        public void BuildingUpgrade(BuildingBaseObj building, ResultHandler handler)
        {
            var param = new Dictionary<string, object> {{"type", BuildingInfoObj.Keys[(int) building.Type]}};
            Call("Building.upgrade", param, r =>
            {
                building.Level = DataOf(r).GetValue<int>("level");
                GlobalData.Player.Gold = DataOf(r).GetValue<int>("gold");
            }, handler);
        }

        // With a quantity, the latest that many messages; without, those newer than the last
        // fetch. Answers {"msgs": [{"id", "type", "msg", "from", "fromId", "to"}], "last"}.
        public void GetMessageList(string quantity, ResultHandler handler)
        {
            var param = new Dictionary<string, object> {{"quantity", quantity}, {"since", _lastMsgId}};
            Call("Chat.list", param, r => _lastMsgId = DataOf(r).GetValue<int>("last"), handler);
        }

        public void SendMessage(ChatMessageObj msg, ResultHandler handler)
        {
            var param = new Dictionary<string, object> {{"type", msg.Type}, {"msg", msg.Message}, {"to", msg.ToPlayerName}};
            Call("Chat.send", param, null, handler);
        }

        // Answers the new friend {"id", "name", "level"}.
        public void AddFriend(string playerName, string type, ResultHandler handler)
        {
            Call("Friend.add", new Dictionary<string, object> {{"name", playerName}, {"type", type}}, null, handler);
        }

        // Answers the fight: {"win", "attacker", "defender"}.
        public void QieCuoBattle(string playerId, ResultHandler handler)
        {
            Call("Battle.qieCuo", new Dictionary<string, object> {{"targetId", playerId}}, null, handler);
        }

        public void SaveTask(Dictionary<string, object> data, ResultHandler handler)
        {
            Call("Task.save", new Dictionary<string, object> {{"tasks", data}}, null, handler);
        }

        public void SaveDailyTask(Dictionary<string, object> data, ResultHandler handler)
        {
            Call("Task.saveDaily", new Dictionary<string, object> {{"tasks", data}}, null, handler);
        }

        public void CompleteTask(string taskId, bool isforce, ResultHandler handler)
        {
            Call("Task.complete", new Dictionary<string, object> {{"taskId", taskId}, {"isforce", isforce}}, null, handler);
        }

        public void CompleteDailyTask(string taskId, ResultHandler handler)
        {
            Call("Task.completeDaily", new Dictionary<string, object> {{"taskId", taskId}}, null, handler);
        }
    }
}
