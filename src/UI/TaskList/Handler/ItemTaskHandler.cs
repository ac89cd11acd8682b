/*
 * Item task type that adds nothing to SimpleTask; all behaviour is inherited.
 */
using Common;
using DataObj;
using TaskLib;
using TaskLib.Tasks;

namespace UI.TaskList.Handler
{
    public class ItemTaskHandler : SimpleTask
    {
        public ItemTaskHandler()
        {
        }
    }
}
