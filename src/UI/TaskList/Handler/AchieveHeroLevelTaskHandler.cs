/*
 * Hero level achievement. The value is the number of heroes at the level given by DataName.
 * OnStart and CheckTask both recompute that count from HeroInfo, so the check uses live data and
 * not the incoming message value.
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
    /// 武将等级 成就
    /// </summary>
    public class AchieveHeroLevelTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            // DataName must be set because it is parsed as the hero level.
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.HeroInfo.GetHeroQtyByLevel(Convert.ToInt32(DataName)))
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;
            // Overwrites the incoming name and value with the current hero count.
            msg.DataValue = Convert.ToString(GlobalData.Player.HeroInfo.GetHeroQtyByLevel(Convert.ToInt32(DataName)));
            return base.CheckTask(msg);
        }
    }
}
