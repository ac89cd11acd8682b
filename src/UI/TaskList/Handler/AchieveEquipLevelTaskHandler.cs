/*
 * Equipment level achievement. The value is the number of pieces of equipment at the level given
 * by DataName. OnStart and CheckTask both recompute that count from the player, so the check uses
 * live data and not the incoming value.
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
    /// 装备等级 成就
    /// </summary>
    public class AchieveEquipLevelTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            // DataName must be set because it is parsed as the equipment level.
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.GetEquipQtyByLevel(Convert.ToInt32(DataName)))
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;
            // Overwrites the incoming name and value with the current count.
            msg.DataValue = Convert.ToString(GlobalData.Player.GetEquipQtyByLevel(Convert.ToInt32(DataName)));
            return base.CheckTask(msg);
        }
    }
}
