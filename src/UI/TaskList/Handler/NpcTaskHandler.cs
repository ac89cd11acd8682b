/*
 * Npc task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class NpcTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public NpcTaskHandler()
        {
        }
    }
}
