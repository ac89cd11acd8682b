/*
 * Task type with no behaviour of its own: CheckTask only forwards to the SimpleTask check, and
 * everything else is inherited.
 */
using TaskLib.Tasks;
using TaskLib;
using Common;
using DataObj;

namespace UI.TaskList.Handler
{
    public class AppendTaskHandler : SimpleTask
    {
        public AppendTaskHandler()       
        {
            
        }

        protected override bool CheckTask(MessageData msg)
        {
            return base.CheckTask(msg);
        }

        

    }
}
