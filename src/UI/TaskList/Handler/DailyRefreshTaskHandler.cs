/*
 * Daily refresh task that logs each checked message and builds its progress from
 * Conditions.quantity against ReqCondition instead of DataValue; OnStart is inherited.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyRefreshTaskHandler : SimpleTask
    {
        public DailyRefreshTaskHandler()
        {
        }

        protected override bool CheckTask(MessageData msg)
        {
            GameLog.Log("DailyRefreshTaskHandler name: " + msg.DataName+ " value: " + msg.DataValue);
            return base.CheckTask(msg);
        }


        public override string GetProgressStr(string join)
        {
            string str = Convert.ToString(Conditions.quantity);
            // Quantity 4 against ReqCondition 3 shows "3", then join, then "3".
            if (Convert.ToInt32(str) > Convert.ToInt32(ReqCondition))
                str = Convert.ToString(ReqCondition);
            return (str + join + ReqCondition);
        }
    }
}
