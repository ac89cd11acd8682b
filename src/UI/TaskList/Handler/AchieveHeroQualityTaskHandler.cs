/*
 * Hero achievement on the sum of StatObj.TotalHero3 and TotalHero4. OnStart sends the sum.
 * CheckTask recomputes it and replaces the incoming value, so the base check always sees current
 * stats. GetProgressStr shows the same sum capped at DataValue.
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
    /// 武将净化 成就
    /// </summary>
    public class AchieveHeroQualityTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                // Without a DataName nothing is sent.
                return;
            }
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(Convert.ToInt32(statObj.TotalHero3) + Convert.ToInt32(statObj.TotalHero4))
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            msg.DataName = DataName;
            // Each counter is parsed separately and then added, so the total is an integer sum and
            // not string concatenation.
            msg.DataValue = Convert.ToString(Convert.ToInt32(statObj.TotalHero3) + Convert.ToInt32(statObj.TotalHero4));
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            string value = Convert.ToString(Convert.ToInt32(statObj.TotalHero3) + Convert.ToInt32(statObj.TotalHero4));

            // For example, 6 + 2 = 8 against a DataValue of 5 shows "5{join}5".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
