/*
 * Filters tasks by the Enable entry in their config.
 */
using Common;
using TaskLib.Tasks;

namespace TaskLib.Intercepts
{
    public class TaskInterceptEnable : ITaskIntercept
    {
        
        public void Prepare()
        {
            //初始化
        }
        
        /// <summary>
        /// Only the exact string "false" hides a task; "False", any other value or a missing key
        /// lets it through.
        /// </summary>
        public bool Intercept(Task task)
        {
            if (task.Config.Contains(TaskConfigKey.Enable))
            {
                return task.Config.GetValue<string>(TaskConfigKey.Enable) != "false";
            }
            return true;
        }

        public void Dispose()
        {
			
        }
    }
}
