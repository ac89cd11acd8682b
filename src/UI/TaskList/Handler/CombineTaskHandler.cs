namespace UI.TaskList.Handler
{
    /// <summary>
    /// Relies entirely on SimpleTask defaults.
    /// </summary>
    public class CombineTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public CombineTaskHandler()
        {
        }
    }
}
