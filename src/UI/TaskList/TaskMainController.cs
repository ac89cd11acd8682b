namespace UI.TaskList
{
    public class TaskMainController
    {
        // The task config's "type" is this value as a number string: "0", "1" or "2".
        public enum TaskType
        {
            MainTask,
            DailyTask,
            AchieveTask
        }
    }
}
