/*
 * Tracks daily totals for five numbered keys, "27000" to "27004": OnStart writes all five StatObj
 * counters into the message's DataDic, and CheckTask copies the entry named by this task's
 * DataName into DataName and DataValue before the base check. GetProgressStr reads the same
 * counter directly from StatObj and shows it against the goal in DataValue. The keys in OnStart,
 * in the switch and in DataName must match exactly.
 */
using System;
using System.Collections.Generic;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyBoxTaskHandler : SimpleTask
    {
        private static Dictionary<string, int> ItemID2Index = new Dictionary<string, int>() { 
            {"27000",-1},
            {"27001",-1},
            {"27002",-1},
            {"27003",-1},
            {"27004",-1}
        };

        public DailyBoxTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = MessageData.NewInstance();
            data.DataDic["27000"] = statisticObj.DailyTotalItem27000;
            data.DataDic["27001"] = statisticObj.DailyTotalItem27001;
            data.DataDic["27002"] = statisticObj.DailyTotalItem27002;
            data.DataDic["27003"] = statisticObj.DailyTotalItem27003;
            data.DataDic["27004"] = statisticObj.DailyTotalItem27004;
            FilterTask(MsgType, data);
        }

        protected override bool CheckTask(MessageData msg)
        {
            // The message is rewritten in place with this task's own entry, so each task checks
            // only its own key.
            msg.DataName = DataName;
            msg.DataValue = msg.DataDic.GetValue<string>(DataName);

            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            string str = string.Empty;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            // A DataName outside the five keys, or an empty counter, leaves str empty, and it is
            // then shown as 0.
            switch (DataName)
            { 
                case "27000":
                    str = statisticObj.DailyTotalItem27000;
                    break;
                case "27001":
                    str = statisticObj.DailyTotalItem27001;
                    break;
                case "27002":
                    str = statisticObj.DailyTotalItem27002;
                    break;
                case "27003":
                    str = statisticObj.DailyTotalItem27003;
                    break;
                case "27004":
                    str = statisticObj.DailyTotalItem27004;
                    break;
            }
            if (string.IsNullOrEmpty(str))
            {
                str = "0";
            }
            // Caps the count at the goal: counter "8", goal "5" and join "/" give "5/5".
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;
            return (str + join + DataValue);
        }
    }
}
