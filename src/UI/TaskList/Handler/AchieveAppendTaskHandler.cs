/*
 * Tracks an achievement on the highest append level reached by any equipment, whether worn by a
 * hero or held in the backpack. OnStart sends a message carrying only the name. CheckTask fills in
 * the current highest level before handing the message to the base check. GetProgressStr shows
 * that level capped at DataValue, as "level{join}DataValue".
 */
using System;
using System.Linq;
using Common;
using DataObj;
using TaskLib;
using TaskLib.Tasks;
using UnityEngine;

namespace  UI.TaskList.Handler
{
    /// <summary>
    /// 追加等级  成就
    /// </summary>
    public class AchieveAppendTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            // Without a DataValue nothing is sent. GetProgressStr parses DataValue as an integer,
            // so it needs one too.
            if (string.IsNullOrEmpty(DataValue))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName
            };
            // The value is left unset here because CheckTask recomputes it from live equipment
            // data.
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;

            int heroMax = 0;

            // The appended 0s keep Max from throwing when no hero has equipment or the backpack is
            // empty.
            try
            {
                // SelectMany flattens every hero's EquipDict into a single sequence of equipment
                // objects.
                var heroEquips = GlobalData.Player.HeroInfo.HeroDic.SelectMany(p1 => p1.Value.EquipDict).Select(p1 => p1.Value);
                // The sequence is reused if it is already an array; otherwise it is materialised
                // once.
                var heroEquipArray = heroEquips as EquipObj[] ?? heroEquips.ToArray();
                var heroEquipMax = heroEquipArray.Select(p => p.AppendLevel).Concat(new[] { 0 }).Max();
                heroMax = GlobalData.Player.BackpackEquip.Values.Select(obj => obj.AppendLevel).Concat(new[] { 0 }).Max();
                
                // Takes the larger of the two maxima. For example, worn 5 and backpack 3 gives 5.
                if (heroEquipMax > heroMax)
                {
                    heroMax = heroEquipMax;
                }
            }
            catch (Exception)
            {
            }

            // If the lookup throws before heroMax is assigned, heroMax stays 0 and the message
            // reports zero instead of failing.
            msg.DataValue = Convert.ToString(heroMax);

            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            StatisticsObj statObj = GlobalData.Player.StatObj;
            int heroMax = 0;
            try
            {
                var heroEquips = GlobalData.Player.HeroInfo.HeroDic.SelectMany(p1 => p1.Value.EquipDict).Select(p1 => p1.Value);
                var heroEquipArray = heroEquips as EquipObj[] ?? heroEquips.ToArray();
                var heroEquipMax = heroEquipArray.Select(p => p.AppendLevel).Concat(new[] { 0 }).Max();
                heroMax = GlobalData.Player.BackpackEquip.Values.Select(obj => obj.AppendLevel).Concat(new[] {0}).Max();
                if (heroEquipMax > heroMax)
                {
                    heroMax = heroEquipMax;
                }
            }
            catch (Exception)
            {
            }

            // The shown level never exceeds the goal. For example, a level of 12 with DataValue 10
            // and join "/" gives "10/10".
            if (heroMax > Convert.ToInt32(DataValue))
            {
                heroMax = Convert.ToInt32(DataValue);
            }
            return heroMax + join + DataValue;
        }
    }
}
