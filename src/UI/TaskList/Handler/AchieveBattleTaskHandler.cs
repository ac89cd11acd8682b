/*
 * Story-clear achievement. DataName holds a story id and DataValue the minimum grade. CheckTask
 * reports DataValue only when every stage of that story has a recorded result at or above the
 * grade, and "0" otherwise. GetProgressStr counts the stages that meet the grade against the total
 * number of stages.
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
    /// 击杀关卡 成就
    /// </summary>
    public class AchieveBattleTaskHandler : SimpleTask
    {

        override public void OnStart()
        {
            // DataName must be set because it is parsed as the story id in both CheckTask and
            // GetProgressStr.
            if (string.IsNullOrEmpty(DataName))
            {
                return;
            }
            MessageData msg = new MessageData
            {
                DataName = DataName
            };
            FilterTask(this.MsgType, msg);
        }

        protected override bool  CheckTask(MessageData msg)
        {
            msg.DataName = DataName;
            // Here DataValue is the required grade, not a count.
            var grade = Convert.ToInt32(DataValue);
            var story = Story.NewStory(Convert.ToInt32(DataName));
            var allStagesMet = false;
            var storyBattleDtlObjs = GlobalData.Player.StoryBattleObj.StoryDtlObj;
            // The first stage with no record, or with a lower grade, sets false and stops the
            // loop. A story with no stages leaves allStagesMet false.
            foreach (var stage in story.Stages)
            {
                if (storyBattleDtlObjs.ContainsKey(stage.Id))
                {
                    StoryBattleDtlObj battleDtlObj = storyBattleDtlObjs[stage.Id];
                    if (battleDtlObj.Grade >= grade)
                    {
                        allStagesMet = true;
                    }
                    else
                    {
                        allStagesMet = false;
                        break;
                    }
                }
                else
                {
                    allStagesMet = false;
                    break;
                }
            }
            // This is all or nothing: the message carries the goal itself when every stage
            // qualifies, and "0" otherwise.
            msg.DataValue = allStagesMet ? DataValue : "0";
            return base.CheckTask(msg);
        }

        override public string GetProgressStr(string join)
        {
            var grade = Convert.ToInt32(DataValue);
            
            var story = Story.NewStory(Convert.ToInt32(DataName));


            var value = 0;

            var storyBattleDtlObjs = GlobalData.Player.StoryBattleObj.StoryDtlObj;
            // Unlike CheckTask, this loop does not stop at a failing stage. For example, 5 stages
            // with 3 at or above the grade gives a count of 3.
            foreach (var stage in story.Stages)
            {
                if (storyBattleDtlObjs.ContainsKey(stage.Id))
                {
                    StoryBattleDtlObj battleDtlObj = storyBattleDtlObjs[stage.Id];
                    if (battleDtlObj.Grade >= grade)
                    {
                        value++;
                    }
                }
            }

            var count = story.Stages.Count;
            if (value > count)
            {
                value = count;
            }
            // The denominator is the number of stages, not DataValue. The example above shows
            // "3{join}5".
            return value + join + count;
        }
    }
}
