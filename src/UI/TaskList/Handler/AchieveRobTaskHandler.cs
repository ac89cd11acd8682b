/*
 * Raid achievement with two counters chosen by DataName. "TotalReaveBattle" uses the battle count.
 * Any other name uses the win count and is sent as "TotalReaveWin". OnStart builds the message and
 * CheckTask passes it on unchanged. GetProgressStr reads the same counter, treats an empty value
 * as 0, and caps it at DataValue.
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
    /// 掠夺 成就
    /// </summary>
    public class AchieveRobTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData();
            if ("TotalReaveBattle".Equals(DataName))
            {
                msg.DataName = "TotalReaveBattle";
                msg.DataValue = statObj.TotalReaveBattle;
            }
            else
            {
                // Every DataName other than "TotalReaveBattle" is reported as wins.
                msg.DataName = "TotalReaveWin";
                msg.DataValue = statObj.TotalReaveWin;
            }
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            // Nothing is recomputed here, so the check uses the counter the sender put in the
            // message.
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = string.Empty;
            StatisticsObj statObj = GlobalData.Player.StatObj;
            if ("TotalReaveBattle".Equals(DataName))
            {
                value = statObj.TotalReaveBattle;
            }
            else
            {
                value = statObj.TotalReaveWin;
            }

            // An empty counter counts as 0 before it is parsed.
            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            // For example, 12 raids against a DataValue of 10 shows "10{join}10".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
