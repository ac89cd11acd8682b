using System;
using System.Collections;
using System.Collections.Generic;
using Common;

namespace TaskLib.Tasks
{
    /// <summary>
    /// A task without a class: it counts the messages of its type and is done at DataValue of them.
    /// </summary>
    public class Task : ISaveAble
    {
        public string Id;
        public string TaskType;
        public IDictionary Config;
        public readonly TaskConditionObj Conditions = new TaskConditionObj();
        internal readonly TaskCheckData CheckData = new TaskCheckData();

        public string MsgType { get; private set; }

        public string DataName
        {
            get { return CheckData.dataName; }
        }

        public string DataValue
        {
            get { return CheckData.dataValue; }
        }

        // The goal as a number: DataValue, or 1 when DataValue is not a number.
        public long ReqCondition
        {
            get
            {
                long n;
                return long.TryParse(DataValue, out n) ? n : 1L;
            }
        }

        public virtual void InitData(IDictionary config, TaskRecord record)
        {
            Config = config;
            MsgType = config.GetValue<string>("msgType");
            CheckData.dataName = config.GetValue<string>(TaskConfigKey.DataName);
            CheckData.dataValue = config.GetValue<string>(TaskConfigKey.DataValue);
            if (config.Contains(TaskConfigKey.CompareType))
            {
                CheckData.compareType = config.GetValue<string>(TaskConfigKey.CompareType);
            }
            object saved;
            if (record.tasks.TryGetValue(Id, out saved) && saved is IDictionary)
            {
                Conditions.init(((IDictionary) saved)["conditions"]);
            }
        }

        public virtual void OnStart()
        {
            // A counting task reads nothing at start: its count comes back from the record.
        }

        /// <summary>
        /// A message of another type or naming other data is ignored, and so is any message once the
        /// task is done. True means the progress changed and is to be saved. Handlers rewrite the
        /// message in CheckTask, so its name and value are put back for the next task.
        /// </summary>
        public bool FilterTask(string type, MessageData message)
        {
            if (type != MsgType || CanGetReward())
            {
                return false;
            }
            if (!string.IsNullOrEmpty(message.DataName) && !string.IsNullOrEmpty(DataName) && message.DataName != DataName)
            {
                return false;
            }
            string name = message.DataName, value = message.DataValue;
            bool changed = CheckTask(message);
            message.DataName = name;
            message.DataValue = value;
            return changed;
        }

        protected virtual bool CheckTask(MessageData msg)
        {
            Conditions.quantity++;
            return true;
        }

        public virtual bool CanGetReward()
        {
            return Conditions.quantity >= ReqCondition;
        }

        // TaskTransport.SaveData reads "TaskType"; InitData reads "conditions" back from the record.
        public object getSaveData()
        {
            return new Dictionary<string, object> {{"TaskType", TaskType}, {"conditions", Conditions.getSaveData()}};
        }

        public virtual string GetProgressStr(string join)
        {
            return Math.Min(Conditions.quantity, ReqCondition) + join + ReqCondition;
        }
    }
}
