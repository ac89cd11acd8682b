/*
 * Player level achievement. OnStart sends GlobalData.Player.Level. CheckTask passes the message on
 * unchanged, and GetProgressStr shows the level capped at DataValue.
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
    /// 君主等级 成就
    /// </summary>
    public class AchievePlayerTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.Level)
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            // The level is not recomputed here, so the check uses the value the sender put in the
            // message.
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = Convert.ToString(GlobalData.Player.Level);

            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                // For example, level 35 against a DataValue of 30 shows "30{join}30".
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
