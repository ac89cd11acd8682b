/*
 * Recuit task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class RecuitTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public RecuitTaskHandler()
        {
        }
    }
}
