/*
 * Arena task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class ArenaTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public ArenaTaskHandler()
        {
        }
    }
}
