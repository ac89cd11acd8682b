/*
 * Tracks daily arena counters: OnStart packs all three daily arena statistics into the message's
 * DataDic under their own names, and CheckTask copies the entry named by this task's DataName into
 * the message's DataName and DataValue before the base check. The sent message therefore does not
 * depend on which counter the task follows. GetProgressStr reads the same counter straight from
 * StatObj for display.
 */
using System;
using TaskLib.Tasks;
using Common;
using DataObj;
using TaskLib;
namespace UI.TaskList.Handler
{
    public class DailyArenaTaskHandler : SimpleTask
    {
        public DailyArenaTaskHandler()
        {
        }

        public override void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
                return;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            MessageData data = new MessageData();
            data.DataDic.Add("DailyTotalArenaBattle", statisticObj.DailyTotalArenaBattle);
            data.DataDic.Add("DailyTotalArenaWin", statisticObj.DailyTotalArenaWin);
            data.DataDic.Add("DailySuccessiveArenaWin", statisticObj.DailySuccessiveArenaWin);
            FilterTask(MsgType, data);
        }

        protected override bool CheckTask(MessageData msg)
        {
            // Overwrites the incoming message's name and value in place, so the passed object is
            // changed for the caller too.
            msg.DataName = DataName;
            msg.DataValue = msg.DataDic.GetValue<string>(DataName);
            GameLog.Log("DailyArenaTaskHandler CheckTask: data name " + msg.DataName +
                        "， datavalue " + msg.DataValue);
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            string str = string.Empty;
            StatisticsObj statisticObj = GlobalData.Player.StatObj;
            // Any DataName other than the first two falls through to the successive-win counter.
            if ("DailyTotalArenaBattle".Equals(DataName))
            {
                str = statisticObj.DailyTotalArenaBattle;
            }
            else if ("DailyTotalArenaWin".Equals(DataName))
            {
                str = statisticObj.DailyTotalArenaWin;
            }
            else //"DailySuccessiveArenaWin"
            {
                str = statisticObj.DailySuccessiveArenaWin;
            }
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
