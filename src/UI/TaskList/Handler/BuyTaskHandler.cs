namespace UI.TaskList.Handler
{
    /// <summary>
    /// Relies entirely on SimpleTask defaults.
    /// </summary>
    public class BuyTaskHandler : TaskLib.Tasks.SimpleTask
    {
        public BuyTaskHandler()
        {
        }
    }
}
