/*
 * Lets a task through only when the tasks named in its PreTask config are complete. Prepare must
 * run before Intercept to load the completion set, and Dispose drops it.
 */
using System.Collections.Generic;
using Common;
using Common.Linq;
using TaskLib.Tasks;

namespace TaskLib.Intercepts
{
    public class TaskInterceptPreTask : ITaskIntercept
    {
        /// <summary>
        /// The manager's live completion dictionary, so completions recorded after Prepare are also
        /// seen.
        /// </summary>
        private Dictionary<string, bool> completes;

        public bool Intercept(Task task)
        {
            if (task.Config.Contains(TaskConfigKey.PreTask))
            {
                string preTask = task.Config.GetValue<string>(TaskConfigKey.PreTask);

                // "a,b" needs both a and b complete. Parts are not trimmed, so "a, b" looks up "
                // b", and a string whose first comma is at index 0 is looked up whole as one id.
                if (preTask.IndexOf(',') > 0)
                {
                    //拆分多个依赖数组
                    string[] preTaskIds = preTask.Split(',');
                    //只有全部满足才能接
                    return preTaskIds.All(taskId => completes.ContainsKey(taskId));
                }
                else
                {
                    return completes.ContainsKey(preTask);
                }
            }
            return true;
        }

        public void Prepare()
        {
            // Reads the current manager, so TaskManagerFactory must have set CurrentManager first.
            completes = TaskManagerFactory.CurrentManager.GetCompletes();
        }

        public void Dispose()
        {
            completes = null;
        }
    }
}
