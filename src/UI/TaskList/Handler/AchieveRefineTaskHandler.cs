/*
 * Refining achievement with two modes chosen by DataName. "Free" uses the total refines minus the
 * paid ones. Any other name uses the paid count and is sent as "Pay". OnStart builds the message,
 * and CheckTask passes it on unchanged. GetProgressStr recomputes the same figure capped at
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
    /// 精炼 成就
    /// </summary>
    public class AchieveRefineTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            StatisticsObj statObj = GlobalData.Player.StatObj;
            MessageData msg = new MessageData();
            if ("Free".Equals(DataName))
            {
                msg.DataName = "Free";
                // For example, 10 refines in total with 3 paid gives 7 free.
                msg.DataValue = Convert.ToString(Convert.ToInt32(statObj.TotalRefineEquip) - Convert.ToInt32(statObj.TotalRefineEquipPay));
            }
            else
            {
                // The name is normalised to "Pay" for every DataName other than "Free".
                msg.DataName = "Pay";
                msg.DataValue = statObj.TotalRefineEquipPay;
            }
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            // The message is not rewritten, so the value checked is the one the sender computed.
            return base.CheckTask(msg);
        }

        /// <summary>
        /// Shows the free count for the free achievement and the paid count for any other.
        /// </summary>
        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            string value = "Free".Equals(DataName) ? Convert.ToString(Convert.ToInt32(statObj.TotalRefineEquip) - Convert.ToInt32(statObj.TotalRefineEquipPay)) : statObj.TotalRefineEquipPay;
            // For example, 7 free refines against a DataValue of 5 shows "5{join}5".
            if (Convert.ToInt32(value) > Convert.ToInt32(DataValue))
            {
                value = DataValue;
            }
            return value + join + DataValue;
        }
    }
}
