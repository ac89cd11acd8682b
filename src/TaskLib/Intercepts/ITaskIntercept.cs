/*
 * A hook that may intercept a task, with prepare and dispose calls.
 */
using TaskLib.Tasks;

namespace TaskLib.Intercepts
{
    public interface ITaskIntercept
    {
        void Prepare();
        bool Intercept(Task task);
        void Dispose();
    }
}
