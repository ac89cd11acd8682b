/*
 * Equip task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
namespace UI.TaskList.Handler
{
    public class EquipTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public EquipTaskHandler()
        {
        }
    }
}
