/*
 * Filters tasks by the player's level against the task's MinLevel and MaxLevel config entries.
 */
using Common;
using TaskLib.Tasks;
namespace TaskLib.Intercepts
{
    public class TaskInterceptLevel : ITaskIntercept
    {
        public void Prepare()
        {
            //初始化
        }

        /// <summary>
        /// Both bounds are inclusive and each is optional: with min 10 and max 20, level 20 passes
        /// and level 21 fails.
        /// </summary>
        public bool Intercept(Task task)
        {

            if (task.Config.Contains(TaskConfigKey.MinLevel))
            {
                if (GlobalData.Player.Level < task.Config.GetValue<int>(TaskConfigKey.MinLevel))
                {
                    return false;
                }
            }

            if (task.Config.Contains(TaskConfigKey.MaxLevel))
            {
                if (GlobalData.Player.Level > task.Config.GetValue<int>(TaskConfigKey.MaxLevel))
                {
                    return false;
                }
            }

            return true;
        }

        public void Dispose()
        {
        }
    }
}
