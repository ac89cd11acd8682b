// Stand-in for the game server, the game centre and the download host: an HttpListener on
// 127.0.0.1 serving the game centre query, the /gateway services, the notice page, zipped asset
// bundles and placeholder images, each answer computed from in-memory state seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions {Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping};
        private static readonly string[] BuildingKeys = {"townhall", "trainingHall", "shop", "researchHall", "inn", "goldmine", "blacksmith"};

        private readonly JsonObject _state;
        private readonly Dictionary<string, JsonNode> _configs = new Dictionary<string, JsonNode>();
        private readonly Dictionary<string, JsonObject> _orders = new Dictionary<string, JsonObject>();
        private HttpListener _listener;
        private int _nextMsgId;

        public string Root { get; private set; }
        public string Url { get; private set; }
        // Set only by tests: check-order then answers that the order is paid.
        public bool OrdersPaid { get; set; }
        // The newest client version the game centre announces; null announces the caller's own.
        public string AppVer { get; set; }
        // A message here makes the game centre report the server unavailable.
        public string Maintenance { get; set; }

        public Server(string root = null, string seedPath = null)
        {
            Root = root ?? FindRoot();
            seedPath = seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            if (!File.Exists(seedPath))
            {
                seedPath = Path.Combine(Root, "stubs", "GameServer", "seed.json");
            }
            _state = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            foreach (var msg in _state["chat"].AsArray())
            {
                msg["id"] = ++_nextMsgId;
            }
            var daily = Player["dailyTaskProgress"];
            if (string.IsNullOrEmpty(Str(daily["date"])))
            {
                daily["date"] = Today;
            }
        }

        private static string FindRoot()
        {
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                {
                    return dir.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }

        public void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            var listener = _listener;
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) {IsBackground = true}.Start();
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            var status = 200;
            var type = "application/json; charset=utf-8";
            byte[] body;
            try
            {
                body = Answer(request, path, ref status, ref type);
            }
            catch (Exception e)
            {
                status = 500;
                type = "text/plain";
                body = Encoding.UTF8.GetBytes(e.ToString());
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The listener was stopped while this answer was on its way.
            }
        }

        private byte[] Answer(HttpListenerRequest request, string path, ref int status, ref string type)
        {
            byte[] body;
            lock (_state)
            {
                if (path == "/gamecenter/index.php/server/index1")
                {
                    body = ToBytes(GameCenter(request.QueryString["id"], request.QueryString["v"]));
                }
                else if (path == "/gateway" && request.HttpMethod == "POST")
                {
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        body = ToBytes(Gateway(reader.ReadToEnd()));
                    }
                }
                else if (path == "/index.php/PublicInfo/index")
                {
                    type = "text/html; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(NoticePage());
                }
                else if (path.StartsWith("/bundles/") && Directory.Exists(BundleDir(path)))
                {
                    type = "application/zip";
                    body = ZipFolder(BundleDir(path));
                }
                else if (path.StartsWith("/images/") && path.Length > "/images/".Length)
                {
                    type = "image/png";
                    body = BlankPng;
                }
                else
                {
                    status = 404;
                    type = "text/plain";
                    body = Encoding.UTF8.GetBytes("Not found: " + path);
                }
                return body;
            }
        }

        private static byte[] ToBytes(JsonNode node)
        {
            return Encoding.UTF8.GetBytes(node.ToJsonString(JsonOptions));
        }

        private JsonObject GameCenter(string appId, string clientVer)
        {
            if (string.IsNullOrEmpty(appId))
            {
                return new JsonObject {["errMsg"] = "缺少应用编号"};
            }
            return new JsonObject
            {
                ["data"] = new JsonObject
                {
                    ["version"] = new JsonObject {["appVer"] = AppVer ?? clientVer, ["appDlUrl"] = Url + "/download/" + appId},
                    ["server"] = new JsonObject {["available"] = Maintenance == null, ["msg"] = Maintenance ?? ""},
                    ["url"] = Url
                }
            };
        }

        private string NoticePage()
        {
            var html = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>公告</title></head><body>");
            foreach (var notice in _state["notices"].AsArray())
            {
                html.AppendFormat("<h3>{0}</h3><p>{1}</p>", WebUtility.HtmlEncode(Str(notice["title"])), WebUtility.HtmlEncode(Str(notice["content"])));
            }
            return html.Append("</body></html>").ToString();
        }

        private string BundleDir(string path)
        {
            return Path.Combine(Root, "Assets", "Bundles", path.Substring("/bundles/".Length));
        }

        private static byte[] ZipFolder(string dir)
        {
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        zip.CreateEntryFromFile(file, Path.GetRelativePath(dir, file).Replace('\\', '/'));
                    }
                }
                return stream.ToArray();
            }
        }

        // A 1x1 transparent PNG.
        private static readonly byte[] BlankPng =
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg==");

        // ---- gateway ----

        private class GameError : Exception
        {
            public readonly int Code;

            public GameError(int code, string msg) : base(msg)
            {
                Code = code;
            }
        }

        private JsonObject Player
        {
            get { return _state["player"].AsObject(); }
        }

        private static string Today
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd"); }
        }

        private static string Str(JsonNode node)
        {
            return node == null ? null : node.ToString();
        }

        private static int Int(JsonNode node)
        {
            return node == null ? 0 : (int) double.Parse(node.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        private static bool Bool(JsonNode node)
        {
            return node != null && node.ToString() == "true";
        }

        private static JsonObject Obj(JsonNode parent, string key)
        {
            if (parent[key] == null)
            {
                parent[key] = new JsonObject();
            }
            return parent[key].AsObject();
        }

        private JsonObject Gateway(string text)
        {
            var request = JsonNode.Parse(text);
            var service = Str(request["service"]);
            var p = request["params"] as JsonObject ?? new JsonObject();
            try
            {
                JsonNode data;
                if (service.StartsWith("Payment.regOrder"))
                {
                    data = RegisterOrder(Str(p["itemId"]));
                }
                else if (service.StartsWith("Payment.chkOrder"))
                {
                    data = CheckOrder(Str(p["orderNum"]));
                }
                else
                {
                    switch (service)
                    {
                        case "Player.load": data = LoadPlayer(); break;
                        case "Activity.cdkey": data = UseCdkey(Str(p["cdkey"])); break;
                        case "Activity.firstChargeGift": data = FirstChargeGift(); break;
                        case "Payment.vipGift": data = VipGift(Int(p["giftId"])); break;
                        case "Payment.priceList": data = new JsonArray(Prices().ToArray()); break;
                        case "Hero.studySkill": data = StudySkill(Str(p["heroId"]), Str(p["bookId"]), p["locked"] as JsonArray); break;
                        case "Building.upgrade": data = UpgradeBuilding(Str(p["type"])); break;
                        case "Chat.list": data = ChatList(Int(p["quantity"]), Int(p["since"])); break;
                        case "Chat.send": data = SendChat(Int(p["type"]), Str(p["msg"]), Str(p["to"])); break;
                        case "Friend.add": data = AddFriend(Str(p["name"])); break;
                        case "Battle.qieCuo": data = QieCuo(Str(p["targetId"])); break;
                        case "Task.save": data = SaveTasks(Obj(Player, "taskProgress"), p["tasks"] as JsonObject); break;
                        case "Task.saveDaily": data = SaveTasks(DailyProgress(), p["tasks"] as JsonObject); break;
                        case "Task.complete": data = CompleteTask(Obj(Player, "taskProgress"), Str(p["taskId"])); break;
                        case "Task.completeDaily": data = CompleteTask(DailyProgress(), Str(p["taskId"])); break;
                        default: throw new GameError(404, "未知服务: " + service);
                    }
                }
                return new JsonObject {["code"] = 0, ["data"] = data};
            }
            catch (GameError e)
            {
                return new JsonObject {["code"] = e.Code, ["msg"] = e.Message};
            }
        }

        // The client's config files, read as the client reads them: "main/lockSkillCost/2".
        private JsonNode Config(string path)
        {
            var keys = path.Split('/');
            JsonNode node;
            if (!_configs.TryGetValue(keys[0], out node))
            {
                var file = Path.Combine(Root, "Assets", "Resources", "Config", keys[0] + ".json");
                node = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
                _configs[keys[0]] = node;
            }
            foreach (var key in keys.Skip(1))
            {
                int index;
                if (node is JsonObject)
                    node = node[key];
                else if (node is JsonArray && int.TryParse(key, out index) && index < node.AsArray().Count)
                    node = node[index];
                else
                    node = null;
            }
            return node;
        }

        // VIP level from the total charge: entry n of the privilege list holds the charge that
        // reaches level n + 1.
        private int Vip()
        {
            var list = Config("main/vipPreviligeList") as JsonArray;
            var charge = Int(Player["totalCharge"]);
            var vip = 0;
            while (list != null && vip < list.Max(e => Int(e["level"])) && charge >= Int(list[vip]["charge"]))
            {
                vip++;
            }
            return vip;
        }

        private static int Power(JsonNode hero)
        {
            return Int(hero["atk"]) * 2 + Int(hero["def"]) * 2 + Int(hero["hp"]) / 5 + Int(hero["strength"]) + Int(hero["agile"])
                   + Int(hero["stamina"]) + Int(hero["intelligence"]) + hero["skills"].AsArray().Sum(s => Int(s["level"]) * 10);
        }

        private JsonObject HeroView(JsonNode hero)
        {
            var view = hero.DeepClone().AsObject();
            view["battlePower"] = Power(hero);
            return view;
        }

        private JsonObject DailyProgress()
        {
            var daily = Obj(Player, "dailyTaskProgress");
            if (Str(daily["date"]) != Today)
            {
                daily["date"] = Today;
                daily["tasks"] = new JsonObject();
                daily["complete"] = new JsonObject();
            }
            return daily;
        }

        private bool FirstCharged
        {
            get { return Int(Player["totalCharge"]) > 0; }
        }

        private JsonObject LoadPlayer()
        {
            var view = Player.DeepClone().AsObject();
            view.Remove("dailyTaskProgress");
            view.Remove("friends");
            view["vip"] = Vip();
            view["canGetFirstChargeGift"] = FirstCharged && !Bool(Player["firstChargeGiftReceived"]);
            var heroes = new JsonObject();
            foreach (var hero in Player["heroes"].AsObject())
            {
                heroes[hero.Key] = HeroView(hero.Value);
            }
            view["heroes"] = heroes;
            var progress = view["taskProgress"].AsObject();
            foreach (var part in new[] {"tasks", "complete"})
            {
                foreach (var entry in Obj(DailyProgress(), part))
                {
                    Obj(progress, part)[entry.Key] = entry.Value.DeepClone();
                }
            }
            return view;
        }

        private void AddItems(JsonNode rewards)
        {
            var items = Obj(Player, "items");
            foreach (var entry in rewards.AsObject())
            {
                items[entry.Key] = Int(items[entry.Key]) + Int(entry.Value);
            }
        }

        private JsonNode UseCdkey(string cdkey)
        {
            var rewards = string.IsNullOrEmpty(cdkey) ? null : _state["cdkeys"][cdkey];
            if (rewards == null)
            {
                throw new GameError(2001, "CD-KEY无效");
            }
            var used = _state["usedCdkeys"].AsArray();
            if (used.Any(k => Str(k) == cdkey))
            {
                throw new GameError(2002, "该CD-KEY已被使用");
            }
            used.Add(cdkey);
            AddItems(rewards);
            return rewards.DeepClone();
        }

        private JsonNode FirstChargeGift()
        {
            if (!FirstCharged)
            {
                throw new GameError(2101, "完成首次充值后才可领取");
            }
            if (Bool(Player["firstChargeGiftReceived"]))
            {
                throw new GameError(2102, "首充礼包已领取");
            }
            var rewards = Config("main/firstChargeGift/rewards") ?? new JsonObject();
            Player["firstChargeGiftReceived"] = true;
            AddItems(rewards);
            return rewards.DeepClone();
        }

        private JsonNode VipGift(int giftId)
        {
            var gift = Config("item/" + giftId);
            if (gift == null || gift["gifts"] == null)
            {
                throw new GameError(2201, "礼包不存在");
            }
            var received = Player["receivedVipGifts"].AsArray();
            if (received.Any(id => Int(id) == giftId))
            {
                throw new GameError(2202, "礼包已领取");
            }
            if (Vip() < Int(gift["vipLimit"]))
            {
                throw new GameError(2203, "VIP等级不足");
            }
            received.Add(giftId);
            AddItems(gift["gifts"]);
            return gift["gifts"].DeepClone();
        }

        // The price list; before the first charge every item but the month card returns its
        // coins twice.
        private IEnumerable<JsonNode> Prices()
        {
            foreach (var price in _state["prices"].AsArray())
            {
                var item = price.DeepClone();
                if (!FirstCharged && Str(item["type"]) != "month")
                {
                    item["extra"] = Int(item["num"]);
                }
                yield return item;
            }
        }

        private JsonNode RegisterOrder(string itemId)
        {
            var price = Prices().FirstOrDefault(p => Str(p["id"]) == itemId);
            if (price == null)
            {
                throw new GameError(2301, "商品不存在");
            }
            var rate = Config("main/exchangeRate");
            var order = new JsonObject
            {
                ["orderNum"] = string.Format("{0}{1:yyyyMMdd}{2:D4}", Str(Player["id"]), DateTime.Now, _orders.Count + 1),
                ["itemId"] = itemId,
                ["name"] = price["name"]?.DeepClone(),
                ["money"] = Int(price["money"]),
                ["originalMoney"] = Int(price["money"]),
                ["desc"] = string.Format("{0}钻石", Int(price["num"]) + Int(price["extra"])),
                ["exchangeRate"] = rate == null ? 10 : Int(rate),
                ["num"] = Int(price["num"]),
                ["extra"] = Int(price["extra"])
            };
            _orders[Str(order["orderNum"])] = order;
            return order.DeepClone();
        }

        private JsonNode CheckOrder(string orderNum)
        {
            JsonObject order;
            if (orderNum == null || !_orders.TryGetValue(orderNum, out order))
            {
                throw new GameError(2302, "订单不存在");
            }
            if (!OrdersPaid)
            {
                return false;
            }
            if (!Bool(order["credited"]))
            {
                order["credited"] = true;
                Player["totalCharge"] = Int(Player["totalCharge"]) + Int(order["money"]);
                Player["coin"] = Int(Player["coin"]) + Int(order["num"]) + Int(order["extra"]);
            }
            return true;
        }

        private JsonNode StudySkill(string heroId, string bookId, JsonArray locked)
        {
            var hero = heroId == null ? null : Player["heroes"][heroId];
            if (hero == null)
            {
                throw new GameError(2401, "英雄不存在");
            }
            var items = Obj(Player, "items");
            var books = Int(items[bookId ?? ""]);
            if (books <= 0)
            {
                throw new GameError(2402, "技能书不足");
            }
            var referId = Int(Config("item/" + bookId + "/referId"));
            if (referId == 0)
            {
                throw new GameError(2403, "该物品不是技能书");
            }
            var skills = hero["skills"].AsArray();
            var skill = skills.FirstOrDefault(s => Int(s["referId"]) == referId);
            var ok = true;
            if (skill != null)
            {
                // A known skill rises one level, up to 10.
                ok = Int(skill["level"]) < 10;
                if (ok)
                {
                    skill["level"] = Int(skill["level"]) + 1;
                }
            }
            else
            {
                var lockedIds = (locked ?? new JsonArray()).Select(Int).ToList();
                var cost = lockedIds.Count > 0 ? Int(Config("main/lockSkillCost/" + lockedIds.Count)) : 0;
                if (Int(Player["coin"]) < cost)
                {
                    throw new GameError(2404, "您的钻石不足");
                }
                var newSkill = new JsonObject {["referId"] = referId, ["level"] = 1};
                if (skills.Count < 4)
                {
                    skills.Add(newSkill);
                }
                else
                {
                    // With all four slots taken the new skill replaces the last unlocked one.
                    var slot = skills.LastOrDefault(s => !lockedIds.Contains(Int(s["referId"])));
                    if (slot == null)
                    {
                        throw new GameError(2405, "没有可替换的技能");
                    }
                    skills[skills.IndexOf(slot)] = newSkill;
                }
                Player["coin"] = Int(Player["coin"]) - cost;
                Player["totalCostCoin"] = Int(Player["totalCostCoin"]) + cost;
            }
            if (ok)
            {
                items[bookId] = books - 1;
            }
            return new JsonObject
            {
                ["result"] = ok,
                ["hero"] = HeroView(hero),
                ["coin"] = Int(Player["coin"]),
                ["totalCostCoin"] = Int(Player["totalCostCoin"]),
                ["bookLeft"] = Int(items[bookId])
            };
        }

        private JsonNode UpgradeBuilding(string type)
        {
            if (!BuildingKeys.Contains(type))
            {
                throw new GameError(2501, "建筑不存在");
            }
            var buildings = Player["buildings"];
            var level = Int(buildings[type]);
            if (level >= 60)
            {
                throw new GameError(2502, "建筑已经到达最高级");
            }
            var cost = Config(string.Format("main/{0}LvlUpCost/{1}", type, level + 1));
            if (cost == null)
            {
                throw new GameError(2503, "建筑暂时无法升级");
            }
            if (Int(Player["gold"]) < Int(cost))
            {
                throw new GameError(2504, "您的金币不足");
            }
            var limit = type == "townhall" ? Int(Player["level"]) : Int(buildings["townhall"]);
            if (level >= limit)
            {
                throw new GameError(2505, type == "townhall" ? "主城等级不能超过主公等级" : "需要先升级主城");
            }
            Player["gold"] = Int(Player["gold"]) - Int(cost);
            buildings[type] = level + 1;
            return new JsonObject {["type"] = type, ["level"] = level + 1, ["gold"] = Int(Player["gold"])};
        }

        // Messages the player may see: all but other players' private talk.
        private IEnumerable<JsonNode> VisibleChat()
        {
            var name = Str(Player["name"]);
            return _state["chat"].AsArray().Where(m => Int(m["type"]) != 1 || Str(m["from"]) == name || Str(m["to"]) == name);
        }

        private JsonNode ChatList(int quantity, int since)
        {
            var msgs = quantity > 0 ? VisibleChat().TakeLast(quantity) : VisibleChat().Where(m => Int(m["id"]) > since);
            return new JsonObject {["msgs"] = new JsonArray(msgs.Select(m => m.DeepClone()).ToArray()), ["last"] = _nextMsgId};
        }

        private JsonNode FindOther(Func<JsonNode, bool> match)
        {
            return _state["others"].AsArray().FirstOrDefault(match);
        }

        private JsonNode SendChat(int type, string msg, string to)
        {
            msg = (msg ?? "").Trim();
            var name = Str(Player["name"]);
            if (msg.Length == 0)
            {
                throw new GameError(2601, "请输入聊天信息.");
            }
            if (msg.Length > 100)
            {
                throw new GameError(2602, "聊天信息太长");
            }
            if (type < 0 || type > 2)
            {
                throw new GameError(2603, "无法在该频道发言");
            }
            if (type == 1 && to == name)
            {
                throw new GameError(2604, "和自己就不用私聊了！");
            }
            if (type == 1 && FindOther(o => Str(o["name"]) == to) == null)
            {
                throw new GameError(2605, "该玩家不存在");
            }
            if (type == 2 && string.IsNullOrEmpty(Str(Player["guild"])))
            {
                throw new GameError(2606, "您还没有加入军团");
            }
            var entry = new JsonObject
            {
                ["id"] = ++_nextMsgId,
                ["type"] = type,
                ["msg"] = msg,
                ["from"] = name,
                ["fromId"] = Str(Player["id"]),
                ["to"] = type == 1 ? to : ""
            };
            _state["chat"].AsArray().Add(entry);
            return entry.DeepClone();
        }

        private JsonNode AddFriend(string name)
        {
            if (name == Str(Player["name"]))
            {
                throw new GameError(2701, "不能添加自己为好友");
            }
            var other = FindOther(o => Str(o["name"]) == name);
            if (other == null)
            {
                throw new GameError(2702, "该玩家不存在");
            }
            var friends = Player["friends"].AsArray();
            if (friends.Any(f => Str(f) == Str(other["id"])))
            {
                throw new GameError(2703, "对方已经是您的好友");
            }
            friends.Add(Str(other["id"]));
            return new JsonObject {["id"] = Str(other["id"]), ["name"] = name, ["level"] = Int(other["level"])};
        }

        private JsonNode QieCuo(string targetId)
        {
            if (targetId == Str(Player["id"]))
            {
                throw new GameError(2801, "您无法与自己切磋");
            }
            var other = FindOther(o => Str(o["id"]) == targetId);
            if (other == null)
            {
                throw new GameError(2802, "该玩家不存在");
            }
            var power = Player["battleHeroes"].AsArray().Sum(key => Power(Player["heroes"][Str(key)]));
            return new JsonObject
            {
                ["win"] = power >= Int(other["battlePower"]),
                ["attacker"] = new JsonObject {["id"] = Str(Player["id"]), ["name"] = Str(Player["name"]), ["power"] = power},
                ["defender"] = new JsonObject {["id"] = targetId, ["name"] = Str(other["name"]), ["power"] = Int(other["battlePower"])}
            };
        }

        // tasks: {"isNew": bool, "<task id>": {"TaskType", "conditions"}}.
        private JsonNode SaveTasks(JsonObject progress, JsonObject tasks)
        {
            var saved = Obj(progress, "tasks");
            foreach (var task in tasks ?? new JsonObject())
            {
                if (task.Value is JsonObject)
                {
                    saved[task.Key] = task.Value.DeepClone();
                }
            }
            return new JsonObject {["saved"] = saved.Count};
        }

        private JsonNode CompleteTask(JsonObject progress, string taskId)
        {
            var complete = Obj(progress, "complete");
            if (string.IsNullOrEmpty(taskId) || complete[taskId] != null)
            {
                throw new GameError(2901, "任务奖励已领取");
            }
            complete[taskId] = true;
            return new JsonObject {["taskId"] = taskId, ["complete"] = complete.Count};
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Game server on " + server.Url + " (root " + server.Root + "), Ctrl+C to stop");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
        }
    }
}
