/*
 * Tracks the daily rune-combine count: OnStart sends a message with no name or value set here, and
 * only when DataName is non-empty. CheckTask fills DataValue from StatObj.DailyTotalCombineRune at
 * check time instead of reading it from the message. GetProgressStr shows the same counter against
 * the goal in DataValue.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyCombineTaskHandler : SimpleTask
    {
        public DailyCombineTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = MessageData.NewInstance();
            FilterTask(MsgType, data);
        }

        protected override bool CheckTask(MessageData msg)
        {
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            msg.DataValue = statisticObj.DailyTotalCombineRune;
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            string progress = statisticObj.DailyTotalCombineRune;
            // An empty counter shows 0, and a count above the goal is capped, so "6" against "4"
            // shows "4".
            if (string.IsNullOrEmpty(progress))
            {
                progress = "0";
            }
            if (Convert.ToInt32(progress) > Convert.ToInt32(DataValue))
                progress = DataValue;
            return (progress + join + DataValue);
        }
    }
}
