/*
 * Rune level achievement. The value is the number of runes at the level given by DataName. OnStart
 * and CheckTask both recompute that count from the player, so the check always uses the live count
 * and not whatever the incoming message held.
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
    /// 合成次数 成就
    /// </summary>
    public class AchieveCombineLevelTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            // DataName must be set because it is parsed as the rune level.
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.GetRuneQtyByLevel(Convert.ToInt32(DataName)))
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;
            // Overwrites name and value, so any message reaching this task is judged by the
            // current rune count.
            msg.DataValue = Convert.ToString(GlobalData.Player.GetRuneQtyByLevel(Convert.ToInt32(DataName)));
            return base.CheckTask(msg);
        }
    }
}
