/*
 * Copy challenge achievement with two modes chosen by DataName. "CopyGarden" sums TotalSpGold and
 * TotalSpNethgul. Any other name sums the four TotalTc counters and is sent as "CopyTicket".
 * OnStart builds the message, CheckTask passes it on unchanged, and GetProgressStr recomputes the
 * same sum capped at DataValue.
 */
using System;
using Common;
using DataObj;
using TaskLib;
using TaskLib.Tasks;
using UnityEngine;

namespace  UI.TaskList.Handler
{
    /// <summary>
    /// 挑战 成就
    /// </summary>
    public class AchieveCopyTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            StatisticsObj statisticsObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData();
            // Only the exact string "CopyGarden" selects the garden sum. Every other non-empty
            // DataName falls into the ticket branch.
            if ("CopyGarden".Equals(DataName))
            {
                msg.DataName = "CopyGarden";
                msg.DataValue = Convert.ToString(Convert.ToInt32(statisticsObj.TotalSpGold) + Convert.ToInt32(statisticsObj.TotalSpNethgul));
            }
            else
            {
                // The name is normalised to "CopyTicket" whatever DataName was.
                msg.DataName = "CopyTicket";
                msg.DataValue = Convert.ToString(Convert.ToInt32(statisticsObj.TotalTcSkill) + Convert.ToInt32(statisticsObj.TotalTcEquip) + Convert.ToInt32(statisticsObj.TotalTcHero) + Convert.ToInt32(statisticsObj.TotalTcRune));
            }
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            // The message is not rewritten here, so it is checked with the name and sum supplied
            // by the sender.
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = string.Empty;
            StatisticsObj statisticsObj = GlobalData.Player.StatObj;
            if ("CopyGarden".Equals(DataName))
            {
                value = Convert.ToString(Convert.ToInt32(statisticsObj.TotalSpGold) + Convert.ToInt32(statisticsObj.TotalSpNethgul));
            }
            else
            {
                value = Convert.ToString(Convert.ToInt32(statisticsObj.TotalTcSkill) + Convert.ToInt32(statisticsObj.TotalTcEquip) + Convert.ToInt32(statisticsObj.TotalTcHero) + Convert.ToInt32(statisticsObj.TotalTcRune));
            }

            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            // For example, 7 + 5 = 12 garden runs against a DataValue of 10 shows "10{join}10".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
