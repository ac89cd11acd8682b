/*
 * Holds saved task data by id and the set of completed task ids, loaded from a progress
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace TaskLib
{
    public class TaskRecord
    {
        public Dictionary<string, object> tasks;
        public Dictionary<string, bool> complete;

        /// <summary>
        /// Null data or missing keys leave both collections empty. Keys are cast to string, so a
        /// non-string key throws InvalidCastException.
        /// </summary>
        public TaskRecord(IDictionary data)
        {
            tasks = new Dictionary<string, object>();
            complete = new Dictionary<string, bool>();
            if (data != null)
            {
                if (data.Contains("tasks"))
                {
                    var dataTasks = (IDictionary) data["tasks"];
                    if (dataTasks != null)
                    {
                        foreach (DictionaryEntry entry in dataTasks)
                        {
                            tasks[(string) entry.Key] = entry.Value;
                        }
                    }
                }
                if (data.Contains("complete"))
                {
                    var dataComplete = (IDictionary)data["complete"];
                    if (dataComplete != null)
                    {
                        foreach (DictionaryEntry entry in dataComplete)
                        {
                            // Only the key matters: an entry such as {"t1": false} still marks t1
                            // complete.
                            complete[(string) entry.Key] = true;
                        }
                    }
                }
            }
        }

        public bool isCompleteTask(string taskId)
        {
            return complete.ContainsKey(taskId);
        }
    }
}
