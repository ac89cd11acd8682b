/*
 * Joins two sources of story data: the player's per-stage record from the server, held in
 * StoryBattleObj and keyed by stage id, and the fixed story and stage definitions from config. A
 * Stage looks up its own record in the global player on each access. Until the server reports a
 * stage, Grade and Quota fall back to zero stars and the config's full quota.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using PopupWindows;

namespace DataObj
{
    // The player's story progress: {"progress": last stage id cleared, "afpPerStage": n,
    // "stages": {"<stage id>": {"grade": stars, "quota": runs left today}}}.
    public class StoryBattleObj
    {
        public int Progress;
        public int AfpPerStage;
        public Dictionary<int, StoryBattleDtlObj> StoryDtlObj = new Dictionary<int, StoryBattleDtlObj>();

        public StoryBattleObj(IDictionary data)
        {
            Progress = data.GetValue<int>("progress");
            AfpPerStage = data.GetValue<int>("afpPerStage");
            var stages = data.GetValue<IDictionary>("stages");
            if (stages != null)
            {
                foreach (DictionaryEntry e in stages)
                {
                    var dtl = (IDictionary) e.Value;
                    // Stage ids arrive as dictionary keys and are converted to int so they match
                    // Stage.Id in the lookup.
                    StoryDtlObj[Convert.ToInt32(e.Key)] = new StoryBattleDtlObj
                    {
                        Grade = dtl.GetValue<int>("grade"),
                        Quota = dtl.GetValue<int>("quota")
                    };
                }
            }
        }
    }

    public class StoryBattleDtlObj
    {
        public int Grade;
        public int Quota;
    }

    // A story and its stages from the config "story/<id>": {"name", "stages": [{"id", "name",
    // "alias", "exp", "gold", "quota", "rewards": {"<item id>": quantity}}]}.
    public class Story
    {
        public int Id;
        public string Name;
        public List<Stage> Stages = new List<Stage>();

        public static Story NewStory(int id)
        {
            // Each call reads the config again and builds fresh Stage objects; stages keep the
            // order of the config list.
            var config = ConfigUtil.GetConfig<IDictionary>("story/" + id);
            var story = new Story {Id = id, Name = config.GetValue<string>("name")};
            var stages = config.GetValue<IList>("stages");
            if (stages != null)
            {
                foreach (IDictionary stage in stages)
                {
                    story.Stages.Add(new Stage(stage));
                }
            }
            return story;
        }
    }

    public class Stage
    {
        public int Id;
        public string Name;
        public string Alias;
        public int Exp;
        public int Gold;
        public List<RewardItemObj> RewardItems = new List<RewardItemObj>();
        private readonly int _maxQuota;

        public Stage(IDictionary config)
        {
            Id = config.GetValue<int>("id");
            Name = config.GetValue<string>("name");
            Alias = config.GetValue<string>("alias");
            Exp = config.GetValue<int>("exp");
            Gold = config.GetValue<int>("gold");
            _maxQuota = config.GetValue<int>("quota");
            var rewards = config.GetValue<IDictionary>("rewards");
            if (rewards != null)
            {
                foreach (DictionaryEntry e in rewards)
                {
                    // Reward keys are item ids and values are quantities, converted to string and
                    // int whatever types the parser produced.
                    RewardItems.Add(RewardItemObj.CreateFromItem(Convert.ToString(e.Key), Convert.ToInt32(e.Value)));
                }
            }
        }

        /// <summary>
        /// Looked up anew on every read, so the values follow the latest GlobalData.Player; null
        /// when the player has no record for this stage.
        /// </summary>
        private StoryBattleDtlObj Record
        {
            get
            {
                StoryBattleDtlObj dtl;
                GlobalData.Player.StoryBattleObj.StoryDtlObj.TryGetValue(Id, out dtl);
                return dtl;
            }
        }

        // Stars won so far (0 before a clear).
        public int Grade
        {
            get { return Record == null ? 0 : Record.Grade; }
        }

        // Runs left today.
        public int Quota
        {
            // With no record, for example for a stage never played, the config's quota is shown as
            // the runs left.
            get { return Record == null ? _maxQuota : Record.Quota; }
        }
    }
}
