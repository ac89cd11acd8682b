/*
 * Refresh task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class RefreshTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public RefreshTaskHandler()
        {
        }
    }
}
