/*
 * Tracks daily reave battles and wins: DataName "DailyTotalReaveBattle" or "DailyTotalReaveWin"
 * picks a StatObj counter. OnStart sends that counter under its name when DataName is non-empty,
 * and CheckTask logs each message before the base check. GetProgressStr shows the counter against
 * the goal in DataValue.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyRobTaskHandler : SimpleTask
    {
        public DailyRobTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = MessageData.NewInstance();
            // Names other than these two leave the message's name and value unset here, yet the
            // message is still sent.
            if ("DailyTotalReaveBattle".Equals(DataName))
            {
                data.DataName = "DailyTotalReaveBattle";
                data.DataValue = statisticObj.DailyTotalReaveBattle;
            }
            if ("DailyTotalReaveWin".Equals(DataName))
            {
                data.DataName = "DailyTotalReaveWin";
                data.DataValue = statisticObj.DailyTotalReaveWin;
            }
            FilterTask(MsgType, data);
        }

        protected override bool CheckTask(MessageData msg)
        {
            GameLog.Log("DailyRobTaskHandler CheckTask: data name " + msg.DataName +
                        "， dtavalue " + msg.DataValue);
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            string str = string.Empty;
            if ("DailyTotalReaveBattle".Equals(DataName))
            {
                str = statisticObj.DailyTotalReaveBattle;
            }
            if ("DailyTotalReaveWin".Equals(DataName))
            {
                str = statisticObj.DailyTotalReaveWin;
            }
            // An empty counter or unknown name shows 0, and a count over the goal is capped, so
            // "5" against "3" shows "3".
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
