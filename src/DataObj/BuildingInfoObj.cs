/*
 * Models the player's buildings from the server's player dictionary. Each building gets its type,
 * a display name and a level, all found by the type's index into two parallel arrays. A few kinds
 * add behaviour: the gold mine and training hall read yield or output from config by level, and
 * the research hall reads tech levels from the player's "techs" map. GetBuildingByType hands out
 * the stored objects, and GetDependenceBuilding names the level that caps an upgrade.
 */
using System.Collections;
using System.Collections.Generic;
using Common;

namespace DataObj
{
    public class BuildingInfoObj
    {
        // Player stands for the lord's own level, which the town hall may not pass.
        public enum BuildingType
        {
            TownHall,
            TrainingHall,
            Shop,
            ResearchHall,
            Inn,
            GoldMine,
            Blacksmith,
            Player
        }

        // The server's name of each type, in enum order.
        public static readonly string[] Keys = {"townhall", "trainingHall", "shop", "researchHall", "inn", "goldmine", "blacksmith", "player"};
        /// <summary>
        /// Display names, parallel to Keys and to the enum. Both arrays are indexed by (int) type,
        /// so a new enum member needs an entry in each at the same position, or Init and
        /// GetBuildingByType index past the end.
        /// </summary>
        private static readonly string[] Names = {"主城", "训练所", "商店", "研究院", "酒馆", "金矿", "铁匠铺", "主公"};

        public BuildingBaseObj TownHall;
        public TrainingHallObj TrainingHall;
        public BuildingBaseObj Shop;
        public ResearchHallObj ResearchHall;
        public BuildingBaseObj Inn;
        public GoldMineObj GoldMine;
        public BuildingBaseObj Blacksmith;

        public BuildingInfoObj(IDictionary player)
        {
            // All seven buildings read their levels from this one map, keyed by the server names
            // in Keys.
            var levels = player.GetValue<IDictionary>("buildings");
            TownHall = Init(new BuildingBaseObj(), BuildingType.TownHall, levels);
            TrainingHall = Init(new TrainingHallObj(), BuildingType.TrainingHall, levels);
            Shop = Init(new BuildingBaseObj(), BuildingType.Shop, levels);
            ResearchHall = Init(new ResearchHallObj(player.GetValue<IDictionary>("techs")), BuildingType.ResearchHall, levels);
            Inn = Init(new BuildingBaseObj(), BuildingType.Inn, levels);
            GoldMine = Init(new GoldMineObj(), BuildingType.GoldMine, levels);
            Blacksmith = Init(new BuildingBaseObj(), BuildingType.Blacksmith, levels);
        }

        /// <summary>
        /// Fills the shared fields in place and returns the same object, so a subclass instance can
        /// be created and assigned in one line. For Inn, (int) type is 4, giving Names[4] and the
        /// level stored under Keys[4], "inn".
        /// </summary>
        private static T Init<T>(T building, BuildingType type, IDictionary levels) where T : BuildingBaseObj
        {
            building.Type = type;
            building.Name = Names[(int) type];
            building.Level = levels.GetValue<int>(Keys[(int) type]);
            return building;
        }

        public BuildingBaseObj GetBuildingByType(BuildingType type)
        {
            switch (type)
            {
                case BuildingType.TownHall: return TownHall;
                case BuildingType.TrainingHall: return TrainingHall;
                case BuildingType.Shop: return Shop;
                case BuildingType.ResearchHall: return ResearchHall;
                case BuildingType.Inn: return Inn;
                case BuildingType.GoldMine: return GoldMine;
                case BuildingType.Blacksmith: return Blacksmith;
            }
            // Among the enum's members, only BuildingType.Player reaches here. It has no stored
            // building, so each call builds a fresh object with the lord's current level from
            // GlobalData, and changes to that object are not kept.
            return new BuildingBaseObj {Type = type, Name = Names[(int) type], Level = GlobalData.Player.Level};
        }

        // The building whose level an upgrade may not reach: the town hall for all others, the
        // lord's level for the town hall.
        public static BuildingType GetDependenceBuilding(BuildingType type)
        {
            return type == BuildingType.TownHall ? BuildingType.Player : BuildingType.TownHall;
        }
    }

    public class BuildingBaseObj
    {
        public BuildingInfoObj.BuildingType Type;
        public string Name;
        public int Level;
    }

    public class GoldMineObj : BuildingBaseObj
    {
        // Gold per hour at the current level.
        public int CurrentYield()
        {
            return ConfigUtil.GetConfig<int>("main/goldmineYield/" + Level);
        }
    }

    public class TrainingHallObj : BuildingBaseObj
    {
        // Experience per day at the current level, with the VIP bonus.
        public float CurrOutput()
        {
            // The config value for the level is multiplied by one plus the VIP value, so a VIP
            // value of zero leaves the base output unchanged.
            return ConfigUtil.GetConfig<int>("main/trainingHallOutput/" + Level) * (1 + VipUtils.GetVipTraningHallExpMapNum());
        }
    }

    public enum ResearchTechType
    {
        Attack = 1,
        Defence = 2,
        Hp = 3,
        Strength = 4,
        Agility = 5,
        Intelligence = 6
    }

    public class TechObj
    {
        public ResearchTechType Type;
        public int Level;
    }

    public class ResearchHallObj : BuildingBaseObj
    {
        private readonly Dictionary<ResearchTechType, TechObj> _techs = new Dictionary<ResearchTechType, TechObj>();

        public ResearchHallObj(IDictionary techs)
        {
            foreach (ResearchTechType type in System.Enum.GetValues(typeof(ResearchTechType)))
            {
                // Each tech's level is stored in techs under its enum number as text, "1" for
                // Attack through "6" for Intelligence.
                _techs[type] = new TechObj {Type = type, Level = techs.GetValue<int>(((int) type).ToString())};
            }
        }

        public TechObj GetTech(ResearchTechType type)
        {
            return _techs[type];
        }
    }
}
