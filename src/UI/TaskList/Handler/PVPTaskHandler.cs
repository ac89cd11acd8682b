/*
 * PVP task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class PVPTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public PVPTaskHandler()
        {
        }
    }
}
