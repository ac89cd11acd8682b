/*
 * Turns server dictionaries into three plain records: a lost-defence report, a computed fight
 * result and an activity notice. Each reads its fields by key through the Common GetValue
 * extension when it is built. Values are copied into fields, so the records keep no link to the
 * source dictionary, and nothing here sends requests or changes state elsewhere.
 */
using System.Collections;
using Common;

namespace DataObj
{
    // A lost defence: {"type": "arena" or "rob", "playerName", "rank", "gold", "robDate": server
    // timestamp}.
    public class BattleReportObj
    {
        public string Type;
        public string PlayerName;
        public int Rank;
        public int Gold;
        public long RobDate;

        public BattleReportObj(IDictionary data)
        {
            Type = data.GetValue<string>("type");
            PlayerName = data.GetValue<string>("playerName");
            Rank = data.GetValue<int>("rank");
            Gold = data.GetValue<int>("gold");
            RobDate = data.GetValue<long>("robDate");
        }

        /// <summary>
        /// Only the exact string "arena" counts; any other type, such as a rob report or a missing
        /// type, gives false.
        /// </summary>
        public bool IsArena()
        {
            return Type == "arena";
        }
    }

    // A fight the server has computed: {"win", "attacker": {"id", "name", "power"}, "defender": {...}}.
    public class BattleResultObj
    {
        public bool IsWin;
        public string AttackerName;
        public string DefenderName;
        public int AttackerPower;
        public int DefenderPower;

        /// <summary>
        /// Builds the result from the top-level win flag and from the name and power in each side's
        /// sub-dictionary; nothing else from the fight data is kept.
        /// </summary>
        public static BattleResultObj NewResultWithoutLog(IDictionary data)
        {
            var attacker = data.GetValue<IDictionary>("attacker");
            var defender = data.GetValue<IDictionary>("defender");
            return new BattleResultObj
            {
                IsWin = data.GetValue<bool>("win"),
                AttackerName = attacker.GetValue<string>("name"),
                DefenderName = defender.GetValue<string>("name"),
                AttackerPower = attacker.GetValue<int>("power"),
                DefenderPower = defender.GetValue<int>("power")
            };
        }
    }

    public class ActivityNoticeObj
    {
        public string Title;
        public string ThumbnailUrl;

        public ActivityNoticeObj(IDictionary data)
        {
            Title = data.GetValue<string>("title");
            ThumbnailUrl = data.GetValue<string>("thumbnail");
        }
    }
}
