/*
 * Gold mine achievement. DataName "Gold" checks the total gold collected. Any other name checks
 * the mine's current yield under "Output". OnStart sends only the name, and CheckTask fills in
 * name and value from live data on every check. GetProgressStr shows the same figure capped at
 * DataValue.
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
    /// 金矿 等级 产量  成就
    /// </summary>
    public class AchieveDevTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            StatisticsObj statisticsObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData
            {
                DataName = DataName
            };
            // The value is left unset because CheckTask recomputes it.
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            StatisticsObj statisticsObj = GlobalData.Player.StatObj;
            // Only the exact string "Gold" selects the gold total. Everything else reports the
            // yield from CurrentYield().
            if ("Gold".Equals(DataName))
            {
                msg.DataName = "Gold";
                msg.DataValue = statisticsObj.TotalGetGold;
            }
            else
            {
                msg.DataName = "Output";
                msg.DataValue = Convert.ToString(GlobalData.Player.BuildingInfo.GoldMine.CurrentYield());
            }

            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            string value = string.Empty;

            StatisticsObj statisticsObj = GlobalData.Player.StatObj;
            if ("Gold".Equals(DataName))
            {
                value = statisticsObj.TotalGetGold;
            }
            else
            {
                value = Convert.ToString(GlobalData.Player.BuildingInfo.GoldMine.CurrentYield());
            }

            if (string.IsNullOrEmpty(value))
            {
                value = "0";
            }

            // Parsed as 64-bit, so gold totals above Int32.MaxValue still parse here.
            if (Convert.ToInt64(value) > Convert.ToInt64(DataValue))
            {
                value = DataValue;
            }

            return value + join + DataValue;
        }
    }
}
