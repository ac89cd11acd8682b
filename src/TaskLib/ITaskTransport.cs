/*
 * Describes how the task manager saves progress and fetches rewards; each call reports back
 * through a callback with a dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace TaskLib
{
    public delegate void TaskTransportCallBack(IDictionary data);

    public interface ITaskTransport
    {
        void SaveData(Dictionary<string, object> data, TaskTransportCallBack callBack);
        void FetchReward(Dictionary<string, object> data, TaskTransportCallBack callBack);
    }
}
