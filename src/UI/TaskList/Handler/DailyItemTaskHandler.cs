/*
 * Daily item task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class DailyItemTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public DailyItemTaskHandler()
        {
        }
    }
}
