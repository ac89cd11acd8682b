/*
 * Equipment achievement on the sum of StatObj.TotalEquip3 and TotalEquip4. OnStart and CheckTask
 * both compute and log that sum, and CheckTask replaces whatever value the incoming message
 * carried. GetProgressStr shows the same sum capped at DataValue.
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
    /// 装备精炼 成就
    /// </summary>
    public class AchieveEquipQualityTaskHandler : SimpleTask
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
                DataValue = Convert.ToString(Convert.ToInt32(statObj.TotalEquip3) + Convert.ToInt32(statObj.TotalEquip4))
            };
            GameLog.Log(string.Format("AchieveEquipQualityTaskHandler OnStart DataName: {0}, DataValue: {1}", msg.DataName, msg.DataValue));
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            msg.DataName = DataName;
            // Recomputing here means the base check always sees the current stats, whatever the
            // sender sent.
            msg.DataValue = Convert.ToString(Convert.ToInt32(statObj.TotalEquip3) + Convert.ToInt32(statObj.TotalEquip4));
            // The log shows the rewritten name and value, not the ones received.
            GameLog.Log(string.Format("AchieveEquipQualityTaskHandler DataName: {0}, DataValue: {1}", msg.DataName, msg.DataValue));
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            string value = Convert.ToString(Convert.ToInt32(statObj.TotalEquip3) + Convert.ToInt32(statObj.TotalEquip4));

            // For example, 4 + 3 = 7 against a DataValue of 5 shows "5{join}5".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
