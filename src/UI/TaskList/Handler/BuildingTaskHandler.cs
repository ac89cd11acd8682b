/*
 * Tracks building levels for tasks: the task's DataName selects one building, OnStart sends that
 * building's level as text under the same name, and GetProgressStr shows the level against the
 * goal in DataValue. Both methods use the same seven case-sensitive keys, such as "trainingHall"
 * and "townhall", so a key added to one switch must be added to the other. OnStart has no check
 * for an empty DataName.
 */
using System;
using System.Collections.Generic;
using TaskLib;
using TaskLib.Tasks;
using Common;
using DataObj;
namespace UI.TaskList.Handler
{
    public class BuildingTaskHandler : SimpleTask
    {
        private static Dictionary<string, int> BuildingUpgrade = new Dictionary<string, int>() 
        { 
            {"TrainingHall",4},
            {"ResearchHall",5},
            {"Blacksmith",6},
            {"GoldMine",7},
            {"TownHall",10},
        };

        private static Dictionary<string, int> BuildingUnlock;

        public BuildingTaskHandler()
        {

        }

        public override void OnStart()
        {
            var msg = new MessageData()
            {
                DataName = this.DataName
            };
            // Keys must match exactly, including case; a DataName outside the seven leaves
            // DataValue unassigned here, and the message is still sent.
            switch (DataName)
            { 
                case "blacksmith":
                    msg.DataValue = GlobalData.Player.BuildingInfo.Blacksmith.Level.ToString();
                    break;
                case "goldmine":
                    msg.DataValue = GlobalData.Player.BuildingInfo.GoldMine.Level.ToString();
                    break;
                case "trainingHall":
                    msg.DataValue = GlobalData.Player.BuildingInfo.TrainingHall.Level.ToString();
                    break;
                case "inn":
                    msg.DataValue = GlobalData.Player.BuildingInfo.Inn.Level.ToString();
                    break;
                case "townhall":
                    msg.DataValue = GlobalData.Player.BuildingInfo.TownHall.Level.ToString();
                    break;
                case "researchHall":
                    msg.DataValue = GlobalData.Player.BuildingInfo.ResearchHall.Level.ToString();
                    break;
                case "shop":
                    msg.DataValue = GlobalData.Player.BuildingInfo.Shop.Level.ToString();
                    break;
            }
            // Runs even when no building matched, so the message always carries the task's
            // DataName.
            FilterTask(MsgType, msg);
        }

        /// <summary>
        /// Reads the level live from BuildingInfo rather than from a sent message, so the display
        /// follows the current level.
        /// </summary>
        public override string GetProgressStr(string join)
        {
            string str = "0";
            switch (DataName)
            {
                case "blacksmith":
                    str = GlobalData.Player.BuildingInfo.Blacksmith.Level.ToString();
                    break;
                case "goldmine":
                    str = GlobalData.Player.BuildingInfo.GoldMine.Level.ToString();
                    break;
                case "trainingHall":
                    str = GlobalData.Player.BuildingInfo.TrainingHall.Level.ToString();
                    break;
                case "inn":
                    str = GlobalData.Player.BuildingInfo.Inn.Level.ToString();
                    break;
                case "townhall":
                    str = GlobalData.Player.BuildingInfo.TownHall.Level.ToString();
                    break;
                case "researchHall":
                    str = GlobalData.Player.BuildingInfo.ResearchHall.Level.ToString();
                    break;
                case "shop":
                    str = GlobalData.Player.BuildingInfo.Shop.Level.ToString();
                    break;
            }
            // An unmatched name shows 0. The level is capped at the goal, so level 7 against 5
            // shows "5 / 5".
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;

            // With level 3, goal "5" and join "/", the result is "3/5"; DataValue must be numeric
            // text or the comparison above throws a FormatException.
            return (str + join + DataValue);
        }
    }
}
