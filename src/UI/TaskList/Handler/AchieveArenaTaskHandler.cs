/*
 * Arena achievement. OnStart packs three arena counters from StatObj into the message dictionary,
 * and CheckTask picks the one named by DataName as the value to check. GetProgressStr reads the
 * same counter straight from StatObj, treats an empty value as 0, and caps it at DataValue.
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
    /// 竞技场成就
    /// </summary>
    public class AchieveArenaTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData();
            // These keys must match the DataName values, because CheckTask looks the value up by
            // DataName.
            msg.DataDic.Add("TotalArenaBattle", statObj.TotalArenaBattle);
            msg.DataDic.Add("TotalArenaWin", statObj.TotalArenaWin);
            msg.DataDic.Add("TotalSuccessiveArenaWin", statObj.TotalSuccessiveArenaWin);
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;

            msg.DataValue = msg.DataDic.GetValue<string>(DataName);

            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;

            string value = string.Empty;
            // A DataName matching none of the cases leaves value empty, so the progress reads 0.
            switch (DataName)
            {
                case "TotalArenaBattle":
                    value = statObj.TotalArenaBattle;
                    break;
                case "TotalArenaWin":
                    value = statObj.TotalArenaWin;
                    break;
                case "TotalSuccessiveArenaWin":
                    value = statObj.TotalSuccessiveArenaWin;
                    break;
            }

            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            // For example, 25 wins against a DataValue of 20 shows "20{join}20".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }

            return value + join + DataValue;
        }
    }
}
