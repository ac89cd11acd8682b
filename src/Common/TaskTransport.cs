/*
 * Sends task saves and reward claims to the remote client, choosing the daily-task or the
 * general-task call from a TaskType string in the payload. Both methods hand the same input
 * dictionary back to the callback once the server replies and ignore the response result, so
 * callers get no success or failure flag.
 */
using System;
using System.Collections.Generic;
using TaskLib;
using UI.TaskList;

namespace Common
{
    public class TaskTransport : ITaskTransport
    {
        public TaskTransport() { }

        public void SaveData(Dictionary<string, object> data, TaskTransportCallBack callBack)
        {
            var taskType = data.GetValue<string>("TaskType");

            // Each entry's value is read as a nested dictionary whose TaskType overwrites the
            // top-level one, so the last entry enumerated decides which save call is used.
            foreach (var iter in data)
            {
                var obj = iter.Value as Dictionary<string, object>;
                taskType = obj.GetValue<string>("TaskType");
            }

            GameLog.Log("TaskTransport SaveData type: " + taskType);

            // The daily type is matched by the enum's hash code rendered as a string.
            if (TaskMainController.TaskType.DailyTask.GetHashCode().ToString().Equals(taskType))
            {
                GameLog.Log("TaskTransport SaveDailyTask type: " + taskType);
                RemoteClient.Instance.SaveDailyTask(data, (RemoteService.RemoteServiceResponseResult result) =>
                {
                    callBack(data);
                });
            }
            else
            {
                GameLog.Log("TaskTransport SaveTask type: " + taskType);
                RemoteClient.Instance.SaveTask(data, (RemoteService.RemoteServiceResponseResult result) =>
                {
                    callBack(data);
                });
            }
        }

        public void FetchReward(Dictionary<string, object> data, TaskTransportCallBack callBack)
        {
            var taskType = data.GetValue<string>("TaskType");
            var taskId = data.GetValue<string>("taskId");
            var isforce = data.GetValue<bool>("isforce");

            if (TaskMainController.TaskType.DailyTask.GetHashCode().ToString().Equals(taskType))
            {
                RemoteClient.Instance.CompleteDailyTask(taskId, (RemoteService.RemoteServiceResponseResult result) =>
                {
                    callBack(data);
                });
            }
            else
            {
                // Only the general-task path forwards isforce; the daily path sends just the id.
                RemoteClient.Instance.CompleteTask(taskId, isforce, (RemoteService.RemoteServiceResponseResult result) =>
                {
                    callBack(data);
                });
            }
        }
    }
}
