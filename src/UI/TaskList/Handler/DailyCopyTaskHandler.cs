/*
 * Tracks daily totals per copy kind: the task's DataName picks one StatObj counter or a sum of
 * several, OnStart sends that value as text under the same name, and GetProgressStr shows it
 * against the goal in DataValue. Both methods repeat the same eight names and sums, so they must
 * be changed together. CheckTask only logs and defers to the base check.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyCopyTaskHandler : SimpleTask
    {
        public DailyCopyTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = new MessageData();
            // DataName can equal at most one literal, so at most one branch runs; an unknown name
            // sends a message with no name or value set here.
            if ("CopyGarden".Equals(DataName))
            {
                data.DataName = "CopyGarden";
                // The counters are strings summed as integers: SpGold "3" and SpNethgul "2" give
                // "5". A null counter converts to 0, while non-numeric text throws a
                // FormatException.
                data.DataValue = Convert.ToString(Convert.ToInt32(statisticObj.DailyTotalSpGold)
                    + Convert.ToInt32(statisticObj.DailyTotalSpNethgul));
            }
            if ("CopyGold".Equals(DataName))
            {
                data.DataName = "CopyGold";
                data.DataValue = statisticObj.DailyTotalSpGold;
            }
            if ("CopyNethgul".Equals(DataName))
            {
                data.DataName = "CopyNethgul";
                data.DataValue = statisticObj.DailyTotalSpNethgul;
            }
            if ("CopyTicket".Equals(DataName))
            {
                data.DataName = "CopyTicket";
                // The ticket total is the sum of the four Tc counters, so 1, 0, 2 and 1 give "4".
                data.DataValue = Convert.ToString(Convert.ToInt32(statisticObj.DailyTotalTcEquip) 
                    +Convert.ToInt32(statisticObj.DailyTotalTcHero)
                    +Convert.ToInt32(statisticObj.DailyTotalTcSkill)
                    +Convert.ToInt32(statisticObj.DailyTotalTcRune));
            }
            // The four single Tc names each read one of the counters summed for CopyTicket.
            if ("CopyHero".Equals(DataName))
            {
                data.DataName = "CopyHero";
                data.DataValue = statisticObj.DailyTotalTcHero;
            }
            if ("CopyRune".Equals(DataName))
            {
                data.DataName = "CopyRune";
                data.DataValue = statisticObj.DailyTotalTcRune;
            }
            if ("CopySkill".Equals(DataName))
            {
                data.DataName = "CopySkill";
                data.DataValue = statisticObj.DailyTotalTcSkill;
            }
            if ("CopyEquip".Equals(DataName))
            {
                data.DataName = "CopyEquip";
                data.DataValue = statisticObj.DailyTotalTcEquip;
            }
            
            // Runs even when no name matched.
            FilterTask(MsgType, data);
        }

        protected override bool CheckTask(MessageData msg)
        {
            GameLog.Log(String.Format("DailyCopyTaskHandler DataName: {0}, DataValue: {1}", msg.DataName, msg.DataValue));
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            // Starts from Conditions.quantity, which stays as the shown count when DataName
            // matches none of the eight names.
            string str = Convert.ToString(Conditions.quantity);
            if ("CopyGarden".Equals(DataName))
            {
                str = Convert.ToString(Convert.ToInt32(statisticObj.DailyTotalSpGold)
                    + Convert.ToInt32(statisticObj.DailyTotalSpNethgul));
            }
            if ("CopyGold".Equals(DataName))
            {
                str = statisticObj.DailyTotalSpGold;
            }
            if ("CopyNethgul".Equals(DataName))
            {
                str = statisticObj.DailyTotalSpNethgul;
            }
            if ("CopyTicket".Equals(DataName))
            {
                str = Convert.ToString(Convert.ToInt32(statisticObj.DailyTotalTcEquip)
                    + Convert.ToInt32(statisticObj.DailyTotalTcHero)
                    + Convert.ToInt32(statisticObj.DailyTotalTcSkill)
                    + Convert.ToInt32(statisticObj.DailyTotalTcRune));
            }
            if ("CopyHero".Equals(DataName))
            {
                str = statisticObj.DailyTotalTcHero;
            }
            if ("CopyRune".Equals(DataName))
            {
                str = statisticObj.DailyTotalTcRune;
            }
            if ("CopySkill".Equals(DataName))
            {
                str = statisticObj.DailyTotalTcSkill;
            }
            if ("CopyEquip".Equals(DataName))
            {
                str = statisticObj.DailyTotalTcEquip;
            }
            // A single counter that is null or empty shows as 0; the sums above are never empty.
            if (string.IsNullOrEmpty(str))
            {
                str = "0";
            }
            // Caps at the goal: "9" against DataValue "6" shows "6", then join, then "6".
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;
            return (str + join + DataValue);
        }
    }
}
