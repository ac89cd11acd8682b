/*
 * Refine task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class RefineTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public RefineTaskHandler()
        {
        }
    }
}
