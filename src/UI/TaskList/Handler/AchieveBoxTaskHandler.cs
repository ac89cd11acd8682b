/*
 * Chest-opening achievement keyed by an item id string. OnStart fills the message dictionary with
 * five per-item open totals, and CheckTask picks the total named by DataName. GetProgressStr reads
 * the same totals from StatObj, treats an empty value as 0, and caps it at DataValue.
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
    /// 打开宝箱 成就
    /// </summary>
    public class AchieveBoxTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = MessageData.NewInstance();
            // The key strings must match both DataName and the switch cases in GetProgressStr, or
            // the lookup finds nothing.
            msg.DataDic["27000"] = statObj.TotalItem27000;
            msg.DataDic["27001"] = statObj.TotalItem27001;
            msg.DataDic["27002"] = statObj.TotalItem27002;
            msg.DataDic["27003"] = statObj.TotalItem27003;
            msg.DataDic["27004"] = statObj.TotalItem27004;
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;

            // The value checked is the total for the item named by DataName. Any other item totals
            // in the dictionary are ignored.
            msg.DataValue = msg.DataDic.GetValue<string>(DataName);

            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;

            string value = string.Empty;
            // A DataName outside the five ids leaves value empty, so the progress reads 0.
            switch (DataName)
            {
                case "27000":
                    value = statObj.TotalItem27000;
                    break;
                case "27001":
                    value = statObj.TotalItem27001;
                    break;
                case "27002":
                    value = statObj.TotalItem27002;
                    break;
                case "27003":
                    value = statObj.TotalItem27003;
                    break;
                case "27004":
                    value = statObj.TotalItem27004;
                    break;
            }

            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            // For example, 8 chests opened against a DataValue of 5 shows "5{join}5".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
