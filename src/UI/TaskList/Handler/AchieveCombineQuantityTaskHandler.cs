/*
 * Rune-combining achievement on StatObj.TotalCombineRune. OnStart sends the counter. CheckTask
 * passes the incoming message to the base check unchanged. GetProgressStr shows the counter capped
 * at DataValue.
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
    /// 合成数量 成就
    /// </summary>
    public class AchieveCombineQuantityTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = statObj.TotalCombineRune
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            // Nothing is recomputed here, so the value checked is whatever the sender put in the
            // message, such as OnStart's counter.
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            string value = statObj.TotalCombineRune;
            // An empty counter counts as 0 before it is parsed.
            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                // For example, 30 combines against a DataValue of 20 shows "20{join}20".
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
