/*
 * Builds the whole player state from the server's player dictionary in one constructor: scalar
 * values, VIP gift ids, heroes, buildings, statistics, story progress, tower, territory, backpack
 * equipment, runes and items. Counted collections go through AddCounts, which adds to existing
 * totals, so AddItems can later merge reward maps into Items. The counting helpers answer
 * questions such as how many equipment pieces or runes reach a level. TerritoryObj turns a scale
 * number into a clamped display name, and StatisticsObj keeps the raw stat dictionary and reads
 * each counter on access.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace DataObj
{
    public class PlayerObj
    {
        public string Id;
        public string Name;
        public int Level;
        public int Vip;
        public int TotalCharge;
        public int Gold;
        public int CoinAll;
        public int TotalCostCoin;
        public int Afp;
        public bool CanGetFirstChargeGift;
        public List<int> ReceivedVipGifts = new List<int>();
        public HeroInfoObj HeroInfo;
        public BuildingInfoObj BuildingInfo;
        public StatisticsObj StatObj;
        public StoryBattleObj StoryBattleObj;
        public TowerObj TowerInfo;
        public TerritoryObj Territory;
        public Dictionary<string, EquipObj> BackpackEquip = new Dictionary<string, EquipObj>();
        public Dictionary<string, int> Runes = new Dictionary<string, int>();
        public Dictionary<string, int> Items = new Dictionary<string, int>();
        // Saved task progress as the task manager reads it: {"tasks": {...}, "complete": {...}}.
        public IDictionary TaskProgress;

        public string LastChat;
        public List<ChatMessageObj> msgCacheList = new List<ChatMessageObj>();
        // How many recent messages the next chat fetch asks for; null asks only for new ones.
        public string ChatItemQuatity = "20";

        /// <summary>
        /// The data is read once here; later changes come only through AddItems or direct writes to
        /// the fields.
        /// </summary>
        public PlayerObj(IDictionary data)
        {
            Id = data.GetValue<string>("id");
            Name = data.GetValue<string>("name");
            Level = data.GetValue<int>("level");
            Vip = data.GetValue<int>("vip");
            TotalCharge = data.GetValue<int>("totalCharge");
            Gold = data.GetValue<int>("gold");
            CoinAll = data.GetValue<int>("coin");
            TotalCostCoin = data.GetValue<int>("totalCostCoin");
            Afp = data.GetValue<int>("afp");
            CanGetFirstChargeGift = data.GetValue<bool>("canGetFirstChargeGift");
            var gifts = data.GetValue<IList>("receivedVipGifts");
            if (gifts != null)
            {
                foreach (var gift in gifts)
                {
                    // Convert.ToInt32 accepts whatever numeric type the parser produced for each
                    // id, where a plain cast would need the exact boxed type.
                    ReceivedVipGifts.Add(System.Convert.ToInt32(gift));
                }
            }
            // HeroInfo and BuildingInfo get the whole player dictionary because each picks out its
            // own sub-keys.
            HeroInfo = new HeroInfoObj(data);
            BuildingInfo = new BuildingInfoObj(data);
            // The stat dictionary is kept as given, so StatisticsObj reads counters from it when
            // asked instead of copying them now.
            StatObj = new StatisticsObj(data.GetValue<IDictionary>("stat"));
            StoryBattleObj = new StoryBattleObj(data.GetValue<IDictionary>("story"));
            // Tower and territory need one number each, so they are filled by object initialisers
            // instead of constructors.
            TowerInfo = new TowerObj { MaxFloor = data.GetValue<int>("towerMaxFloor") };
            Territory = new TerritoryObj { Scale = data.GetValue<int>("territoryScale") };
            var equips = data.GetValue<IDictionary>("backpackEquip");
            if (equips != null)
            {
                foreach (DictionaryEntry e in equips)
                {
                    BackpackEquip[(string) e.Key] = new EquipObj((IDictionary) e.Value);
                }
            }
            // Runes and items arrive as maps of id to count. They are merged into the empty
            // dictionaries through the same adding path that later rewards use.
            AddCounts(Runes, data.GetValue<IDictionary>("runes"));
            AddItems(data.GetValue<IDictionary>("items"));
            TaskProgress = data.GetValue<IDictionary>("taskProgress");
        }

        // Adds rewards given as item id to quantity.
        public void AddItems(IDictionary items)
        {
            AddCounts(Items, items);
        }

        /// <summary>
        /// Adds each incoming count to whatever the target already holds, starting from zero for a
        /// new key. If Items holds "27000" at 3, adding {27000: 2} leaves 5. Keys are normalised
        /// with ToString, so numeric and text keys land on the same entry, and a null map changes
        /// nothing.
        /// </summary>
        private static void AddCounts(Dictionary<string, int> target, IDictionary counts)
        {
            if (counts == null)
            {
                return;
            }
            foreach (DictionaryEntry e in counts)
            {
                int old;
                target.TryGetValue(e.Key.ToString(), out old);
                target[e.Key.ToString()] = old + System.Convert.ToInt32(e.Value);
            }
        }

        // Equipment worn or in the backpack at the given level or above.
        public int GetEquipQtyByLevel(int level)
        {
            // Worn pieces from every hero are joined with backpack pieces into one sequence and
            // counted together; a piece whose level equals the bound counts.
            return HeroInfo.HeroDic.Values.SelectMany(h => h.EquipDict.Values).Concat(BackpackEquip.Values)
                .Count(e => e.Level >= level);
        }

        // Runes (id to level) at the given level or above.
        public int GetRuneQtyByLevel(int level)
        {
            // Compares each stored value with the bound: with values 1, 4 and 4, a level of 4
            // gives 2.
            return Runes.Values.Count(l => l >= level);
        }
    }

    public class TowerObj
    {
        public int MaxFloor;
    }

    public class TerritoryObj
    {
        /// <summary>
        /// Display names from lowest to highest scale: seven entries, indices 0 to 6.
        /// </summary>
        private static readonly string[] ScaleNames = {"荒地", "村落", "乡镇", "县城", "郡城", "州府", "王城"};

        public int Scale;

        public string ScaleName
        {
            get { return getScaleName(Scale); }
        }

        /// <summary>
        /// Clamps the scale into the array's range instead of failing: 9 gives index 6, the last
        /// name, and -1 gives index 0.
        /// </summary>
        public string getScaleName(int scale)
        {
            return ScaleNames[System.Math.Max(0, System.Math.Min(scale, ScaleNames.Length - 1))];
        }
    }

    // Counters the task handlers read; each is the server's value as text (null when absent, which Convert.ToInt32 reads as 0).
    public class StatisticsObj
    {
        /// <summary>
        /// Not copied, so counters reflect that dictionary object as it is when each one is read.
        /// </summary>
        private readonly IDictionary _data;

        public StatisticsObj(IDictionary data)
        {
            _data = data;
        }

        private string Get(string key)
        {
            // Reads each counter on demand from the held dictionary; the properties below differ
            // only in the key they pass.
            return _data.GetValue<string>(key);
        }

        public string TotalGetGold { get { return Get("TotalGetGold"); } }
        public string TotalArenaBattle { get { return Get("TotalArenaBattle"); } }
        public string TotalArenaWin { get { return Get("TotalArenaWin"); } }
        public string TotalSuccessiveArenaWin { get { return Get("TotalSuccessiveArenaWin"); } }
        public string TotalCombineRune { get { return Get("TotalCombineRune"); } }
        public string TotalEquip3 { get { return Get("TotalEquip3"); } }
        public string TotalEquip4 { get { return Get("TotalEquip4"); } }
        public string TotalHero3 { get { return Get("TotalHero3"); } }
        public string TotalHero4 { get { return Get("TotalHero4"); } }
        public string TotalItem27000 { get { return Get("TotalItem27000"); } }
        public string TotalItem27001 { get { return Get("TotalItem27001"); } }
        public string TotalItem27002 { get { return Get("TotalItem27002"); } }
        public string TotalItem27003 { get { return Get("TotalItem27003"); } }
        public string TotalItem27004 { get { return Get("TotalItem27004"); } }
        public string TotalReaveBattle { get { return Get("TotalReaveBattle"); } }
        public string TotalReaveWin { get { return Get("TotalReaveWin"); } }
        public string TotalRefineEquip { get { return Get("TotalRefineEquip"); } }
        public string TotalRefineEquipPay { get { return Get("TotalRefineEquipPay"); } }
        public string TotalSpGold { get { return Get("TotalSpGold"); } }
        public string TotalSpNethgul { get { return Get("TotalSpNethgul"); } }
        public string TotalTcEquip { get { return Get("TotalTcEquip"); } }
        public string TotalTcHero { get { return Get("TotalTcHero"); } }
        public string TotalTcRune { get { return Get("TotalTcRune"); } }
        public string TotalTcSkill { get { return Get("TotalTcSkill"); } }
        public string DailySuccessiveArenaWin { get { return Get("DailySuccessiveArenaWin"); } }
        public string DailyTotalArenaBattle { get { return Get("DailyTotalArenaBattle"); } }
        public string DailyTotalArenaWin { get { return Get("DailyTotalArenaWin"); } }
        public string DailyTotalCombineRune { get { return Get("DailyTotalCombineRune"); } }
        public string DailyTotalItem27000 { get { return Get("DailyTotalItem27000"); } }
        public string DailyTotalItem27001 { get { return Get("DailyTotalItem27001"); } }
        public string DailyTotalItem27002 { get { return Get("DailyTotalItem27002"); } }
        public string DailyTotalItem27003 { get { return Get("DailyTotalItem27003"); } }
        public string DailyTotalItem27004 { get { return Get("DailyTotalItem27004"); } }
        public string DailyTotalReaveBattle { get { return Get("DailyTotalReaveBattle"); } }
        public string DailyTotalReaveWin { get { return Get("DailyTotalReaveWin"); } }
        public string DailyTotalRefineEquip { get { return Get("DailyTotalRefineEquip"); } }
        public string DailyTotalRefineEquipPay { get { return Get("DailyTotalRefineEquipPay"); } }
        public string DailyTotalSpGold { get { return Get("DailyTotalSpGold"); } }
        public string DailyTotalSpNethgul { get { return Get("DailyTotalSpNethgul"); } }
        public string DailyTotalTcEquip { get { return Get("DailyTotalTcEquip"); } }
        public string DailyTotalTcHero { get { return Get("DailyTotalTcHero"); } }
        public string DailyTotalTcRune { get { return Get("DailyTotalTcRune"); } }
        public string DailyTotalTcSkill { get { return Get("DailyTotalTcSkill"); } }
    }
}
