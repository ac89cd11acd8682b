/*
 * Reports the player's territory scale: OnStart sends the current scale as text under DataName,
 * and GetProgressStr shows the current scale name beside the goal's name.
 */
using System;
using Common;
using TaskLib;
using TaskLib.Tasks;

namespace UI.TaskList.Handler
{
    public class AchieveTerritoryTaskHandler : SimpleTask
    {
        public AchieveTerritoryTaskHandler()
        {
            
        }

        public override void OnStart()
        {
            //获取疆域规模
            if(string.IsNullOrEmpty(DataName))
                return;
            var msg = new MessageData()
            {
                DataName = DataName,
                DataValue = Convert.ToString(GlobalData.Player.Territory.Scale)
                
            };
            FilterTask(MsgType, msg);
        }

        protected override bool CheckTask(MessageData msg)
        {
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            // DataValue is read as the goal scale number and turned into its name, so it must be
            // numeric text; a null string converts to 0.
            return (GlobalData.Player.Territory.ScaleName + join + GlobalData.Player.Territory.getScaleName(Convert.ToInt32(DataValue)));
        }
    }
}
