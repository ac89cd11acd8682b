/*
 * Training hall achievement on CurrOutput() divided by 24 and truncated to an integer. OnStart
 * sends that figure, and GetProgressStr shows it capped at DataValue.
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
    /// 经验 等级 产量  成就
    /// </summary>
    public class AchieveExpTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString((int)(GlobalData.Player.BuildingInfo.TrainingHall.CurrOutput() / 24f))
            };
            FilterTask(this.MsgType, msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = Convert.ToString((int)(GlobalData.Player.BuildingInfo.TrainingHall.CurrOutput() / 24f));

            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }

            // The figure is recomputed from the hall on each call.
            return value + join + DataValue;
        }
    }
}
