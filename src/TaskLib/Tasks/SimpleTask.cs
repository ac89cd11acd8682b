namespace TaskLib.Tasks
{
    /// <summary>
    /// A message reports a value the player has now (a count, a level); the task compares it with
    /// DataValue by the config's compareType. Conditions keeps the last number reported in
    /// "quantity" and whether it met the goal in "complete".
    /// </summary>
    public class SimpleTask : Task
    {
        private const string Complete = "complete";

        protected override bool CheckTask(MessageData msg)
        {
            if (string.IsNullOrEmpty(msg.DataValue))
            {
                return false;
            }
            long quantity = Conditions.quantity, done = Conditions.getData(Complete);
            long n;
            if (long.TryParse(msg.DataValue, out n))
            {
                Conditions.quantity = n;
            }
            Conditions.setData(Complete, ComPareType.Compare(msg.DataValue, DataValue, CheckData.compareType) ? 1L : 0L);
            return Conditions.quantity != quantity || Conditions.getData(Complete) != done;
        }

        public override bool CanGetReward()
        {
            return Conditions.getData(Complete) > 0;
        }
    }
}
