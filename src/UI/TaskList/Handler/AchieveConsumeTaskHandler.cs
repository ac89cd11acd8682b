/*
 * Spending achievement on GlobalData.Player.TotalCostCoin. OnStart sends and logs the current
 * total. CheckTask logs the message it receives and passes it to the base check unchanged.
 * GetProgressStr shows the total capped at DataValue.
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
    /// 消费 成就
    /// </summary>
    public class AchieveConsumeTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.TotalCostCoin)
            };
            GameLog.Log(string.Format("AchieveConsumeTaskHandler OnStart DataName: {0}, DataValue: {1}", msg.DataName, msg.DataValue));
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            GameLog.Log(string.Format("AchieveConsumeTaskHandler DataName: {0}, DataValue: {1}", msg.DataName, msg.DataValue));
            // The value is not recomputed here, so the logged pair is exactly what the base check
            // receives.
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = Convert.ToString(GlobalData.Player.TotalCostCoin);
            // For example, 1500 spent against a DataValue of 1000 shows "1000{join}1000".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }

            return value + join + DataValue;
        }
    }
}
