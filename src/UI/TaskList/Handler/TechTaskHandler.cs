/*
 * Tracks research tech levels: DataName holds a ResearchTechType number as decimal text. OnStart
 * and GetProgressStr both scan every enum value, match it against DataName and read that tech's
 * level from ResearchHall. OnStart logs the level and sends it under DataName; GetProgressStr
 * shows it against the goal in DataValue.
 */
using System;
using TaskLib;
using TaskLib.Tasks;
using Common;
using DataObj;

namespace UI.TaskList.Handler
{
    public class TechTaskHandler : SimpleTask
    {
        public TechTaskHandler()
        {

        }

        public override void OnStart()
        {
            var msg = new MessageData()
            {
                DataName = this.DataName
            };
            foreach (ResearchTechType techType in Enum.GetValues(typeof(ResearchTechType)))
            {
                // For an int-backed enum, GetHashCode returns the value itself, so a tech numbered
                // 3 matches DataName "3". The loop does not stop at a match, and an unmatched name
                // leaves DataValue unassigned here.
                int techValue = techType.GetHashCode();
                if (techValue.ToString().Equals(DataName))
                {
                    msg.DataValue = GlobalData.Player.BuildingInfo.ResearchHall.GetTech(techType).Level.ToString();
                }
            }
            GameLog.Log("TechTaskHandler OnStart: data name " + msg.DataName +
                "， dtavalue " + msg.DataValue);
            FilterTask(MsgType, msg);
        }

        public override string GetProgressStr(string join)
        {
            string str = "0";
            // Uses the same lookup as OnStart, so the two loops must stay in step.
            foreach (ResearchTechType techType in Enum.GetValues(typeof(ResearchTechType)))
            {
                int techValue = techType.GetHashCode();
                if (techValue.ToString().Equals(DataName))
                {
                    str = GlobalData.Player.BuildingInfo.ResearchHall.GetTech(techType).Level.ToString();
                }
            }
            
            // If no tech matches, the progress shows 0.
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;
            return (str + join + DataValue);
        }
    }
}
