/*
 * Holds the key strings under which task config entries are looked up.
 */
namespace TaskLib{
	internal class TaskConfigKey{
		
		public const string DataName = "dataName";
		public const string DataValue = "dataValue";
		public const string CompareType = "compareType";
		public const string MinLevel = "minLevel";
		public const string MaxLevel = "maxLevel";
		public const string Enable = "enable";
        public const string PreTask = "preTask";
	}
}
