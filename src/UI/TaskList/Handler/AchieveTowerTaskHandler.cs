/*
 * Reports the player's highest tower floor: OnStart sends MaxFloor as text under DataName,
 * skipping tasks with no DataName, and GetProgressStr shows that floor against the goal in
 * DataValue.
 */
using System;
using Common;
using TaskLib;
using TaskLib.Tasks;

namespace UI.TaskList.Handler
{
    public class AchieveTowerTaskHandler : SimpleTask
    {
        public AchieveTowerTaskHandler()
        {
            
        }

        public override void OnStart()
        {
            //获取寻宝层数
            if(string.IsNullOrEmpty(DataName))
                return;
            var msg = new MessageData()
            {
                DataName = DataName,
                DataValue = GlobalData.Player.TowerInfo.MaxFloor.ToString()
            };
            FilterTask(MsgType, msg);
        }

        protected override bool CheckTask(MessageData msg)
        {
            return base.CheckTask(msg);
        }

        public override string GetProgressStr(string join)
        {
            string str;
            str = GlobalData.Player.TowerInfo.MaxFloor.ToString();
            // Caps the shown floor at the goal: MaxFloor 12 with goal "10" and join "/" gives
            // "10/10".
            if (Convert.ToInt32(str) > Convert.ToInt32(DataValue))
                str = DataValue;

            return (str + join + DataValue);
        }
    }
}
