/*
 * Inlay task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class InlayTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public InlayTaskHandler()
        {
        }
    }
}
