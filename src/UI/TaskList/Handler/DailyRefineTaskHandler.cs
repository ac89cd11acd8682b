/*
 * Tracks daily equipment refining: DataName "Quantity" follows DailyTotalRefineEquip and "Pay"
 * follows DailyTotalRefineEquipPay. OnStart sends the chosen StatObj value under that name, and
 * GetProgressStr shows it against the goal in DataValue. There is no CheckTask override, so
 * messages go straight to the base check.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyRefineTaskHandler : SimpleTask
    {

        public DailyRefineTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = MessageData.NewInstance();
            // Any other non-empty DataName sends a message with no name or value set here.
            if ("Quantity".Equals(DataName))
            {
                data.DataName = "Quantity";
                data.DataValue = statisticObj.DailyTotalRefineEquip;
            }
            if ("Pay".Equals(DataName))
            {
                data.DataName = "Pay";
                data.DataValue = statisticObj.DailyTotalRefineEquipPay;
            }
            FilterTask(MsgType, data);
        }


        public override string GetProgressStr(string join)
        {
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            string str = string.Empty;
            if ("Quantity".Equals(DataName))
            {
                str = statisticObj.DailyTotalRefineEquip;
            }
            if ("Pay".Equals(DataName))
            {
                str = statisticObj.DailyTotalRefineEquipPay;
            }
            // An empty counter or unknown name shows 0, and the count is capped at the goal.
            if (string.IsNullOrEmpty(str))
            {
                str = "0";
            }
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;
            return (str + join + DataValue);
        }
    }
}
