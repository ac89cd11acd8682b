/*
 * Builds the manager and publishes it as CurrentManager before InitData and RefreshTask, because
 * TaskInterceptPreTask reads CurrentManager while RefreshTask prepares intercepts.
 */
using TaskLib.Intercepts;

namespace TaskLib
{
    public static class TaskManagerFactory
    {
        public static TaskManager CurrentManager;

        public static TaskManager CreateManager(TaskManagerConfig config)
        {
            CurrentManager = new TaskManager();
            CurrentManager.InitData(config);
            CurrentManager.RefreshTask();
            return CurrentManager;
        }
    }
}
