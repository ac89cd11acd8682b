/*
 * Reports story-battle progress: OnStart sends StoryBattleObj.Progress as text under the task's
 * DataName, with no empty-name check, and CheckTask logs each message before the base check.
 */
using System;
using TaskLib;
using TaskLib.Tasks;
using Common;
namespace UI.TaskList.Handler
{
    public class BattleTaskHandler : SimpleTask
    {

        public BattleTaskHandler()
        {
            
        }

        public override void OnStart()
        {
            MessageData msg = MessageData.NewInstance();
            msg.DataName = this.DataName;
            msg.DataValue = Convert.ToString(GlobalData.Player.StoryBattleObj.Progress);
            FilterTask(MsgType, msg);
        }

        protected override bool CheckTask(MessageData msg)
        {
            // Logs every checked message's name and value for tracing.
            GameLog.Log("BattleTaskHandler CheckTask: data name " + msg.DataName + 
                        "， dtavalue " + msg.DataValue);
            return base.CheckTask(msg);
        }
    }
}
