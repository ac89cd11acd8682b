/*
 * Builds the player's heroes from server data. HeroInfoObj maps each hero key to a HeroObj and
 * keeps the ordered battle lineup as a list of those keys. HeroObj copies its stats and asset
 * names, then rebuilds its skill list and worn equipment from nested data. SkillObj and EquipObj
 * are plain records. The lineup keys are not checked against HeroDic here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace DataObj
{
    public class HeroInfoObj
    {
        public Dictionary<string, HeroObj> HeroDic = new Dictionary<string, HeroObj>();
        // Keys of the heroes in the battle lineup.
        public List<string> BattleHeroList = new List<string>();

        public HeroInfoObj(IDictionary player)
        {
            var heroes = player.GetValue<IDictionary>("heroes");
            if (heroes != null)
            {
                foreach (DictionaryEntry e in heroes)
                {
                    // Keys are cast straight to string and values to dictionaries, so the hero
                    // map's keys must be text and each entry must be a nested dictionary.
                    HeroDic[(string) e.Key] = new HeroObj((IDictionary) e.Value);
                }
            }
            var lineup = player.GetValue<IList>("battleHeroes");
            if (lineup != null)
            {
                foreach (var key in lineup)
                {
                    // Order is kept as the server sends it.
                    BattleHeroList.Add((string) key);
                }
            }
        }

        public int GetHeroQtyByLevel(int level)
        {
            // Counts heroes at or above the level: with hero levels 3, 5 and 7, a level of 5 gives
            // 2.
            return HeroDic.Values.Count(h => h.Level >= level);
        }
    }

    public class HeroObj
    {
        public string Id;
        public int ReferId;
        public string HeroName;
        public int Level;
        public int Exp;
        public int Quality;
        public int BattlePower;
        public int Atk;
        public int Def;
        public int Hp;
        public int Strength;
        public int Agile;
        public int Stamina;
        public int Intelligence;
        public string AbHeroIcon;
        public string AssetHeroIcon;
        public string AbHeroFull;
        public IDictionary FullImgOffset1;
        /// <summary>
        /// Replaced from scratch on each InitData call.
        /// </summary>
        public IList<SkillObj> Skills = new List<SkillObj>();
        // Worn equipment by category letter (h, a, d, b, t, f).
        public Dictionary<string, EquipObj> EquipDict = new Dictionary<string, EquipObj>();

        public HeroObj(IDictionary data)
        {
            InitData(data);
        }

        /// <summary>
        /// Public so the same object can be refreshed from newer data. The skill list and equipment
        /// map are cleared first, so a refresh replaces them instead of adding to old entries.
        /// </summary>
        public void InitData(IDictionary data)
        {
            Id = data.GetValue<string>("id");
            ReferId = data.GetValue<int>("referId");
            HeroName = data.GetValue<string>("name");
            Level = data.GetValue<int>("level");
            Exp = data.GetValue<int>("exp");
            Quality = data.GetValue<int>("quality");
            BattlePower = data.GetValue<int>("battlePower");
            Atk = data.GetValue<int>("atk");
            Def = data.GetValue<int>("def");
            Hp = data.GetValue<int>("hp");
            Strength = data.GetValue<int>("strength");
            Agile = data.GetValue<int>("agile");
            Stamina = data.GetValue<int>("stamina");
            Intelligence = data.GetValue<int>("intelligence");
            AbHeroIcon = data.GetValue<string>("abIcon");
            AssetHeroIcon = data.GetValue<string>("icon");
            AbHeroFull = data.GetValue<string>("abFull");
            FullImgOffset1 = data.GetValue<IDictionary>("offset1");
            Skills.Clear();
            var skills = data.GetValue<IList>("skills");
            if (skills != null)
            {
                // Each skill entry must be a dictionary; the foreach cast throws on anything else.
                foreach (IDictionary s in skills)
                {
                    Skills.Add(new SkillObj {ReferId = s.GetValue<int>("referId"), Level = s.GetValue<int>("level")});
                }
            }
            EquipDict.Clear();
            var equips = data.GetValue<IDictionary>("equips");
            if (equips != null)
            {
                foreach (DictionaryEntry e in equips)
                {
                    EquipDict[(string) e.Key] = new EquipObj((IDictionary) e.Value);
                }
            }
        }

        /// <summary>
        /// Matches on the config id, not the level, so the skill counts at any level.
        /// </summary>
        public bool HasSkill(int referId)
        {
            return Skills.Any(s => s.ReferId == referId);
        }

        /// <summary>
        /// Returns null when nothing is worn in that category, and the caller must treat that as an
        /// empty slot.
        /// </summary>
        public EquipObj GetEquipObjByCat(string category)
        {
            EquipObj equip;
            EquipDict.TryGetValue(category, out equip);
            return equip;
        }
    }

    public class SkillObj
    {
        public int ReferId;
        public int Level;
    }

    public class EquipObj
    {
        public string Id;
        public int ReferId;
        public string Category;
        public int Level;
        public int AppendLevel;
        public int Quality;

        public EquipObj(IDictionary data)
        {
            Id = data.GetValue<string>("id");
            ReferId = data.GetValue<int>("referId");
            Category = data.GetValue<string>("cat");
            Level = data.GetValue<int>("level");
            AppendLevel = data.GetValue<int>("appendLevel");
            Quality = data.GetValue<int>("quality");
        }
    }
}
