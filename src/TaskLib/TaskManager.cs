/*
 * Keeps the task definitions, the saved progress and the transport, and works out which tasks each
 * type group shows. RefreshTask rebuilds the visible list for each group, skipping completed tasks
 * and running each group's privilege and prevent intercepts. AddDoingTask starts a task, FireTask
 * passes messages to started tasks and saves the ones that report a change, and FetchReward moves
 * a task to the completed set once the transport answers. InitData must run before RefreshTask,
 * since both Record and _allTask come from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.Linq;
using TaskLib.Intercepts;
using TaskLib.Tasks;
using Common;

namespace TaskLib
{
    public class TaskManager
    {
        /// <summary>
        /// Each entry is one group with "type", optional "privilege" and "prevent" intercept lists,
        /// and its "children" task definitions.
        /// </summary>
        private List<IDictionary> _allTask; //全部任务信息
        private TaskRecord _record;
        private ITaskTransport _transport;
        private readonly List<Task> _doingList = new List<Task>(); //当前任务列表
        /// <summary>
        /// Keyed by group type; each list is replaced on every refresh.
        /// </summary>
        private readonly Dictionary<string, List<Task>> _visibleTasks = new Dictionary<string, List<Task>>();

        /// <summary>
        /// Registers the built-in names; InitData can replace them, since a later RegClass
        /// overwrites the key.
        /// </summary>
        public TaskManager()
        {
            RuntimeCls.RegClass("taskInterceptPreTask", typeof (TaskInterceptPreTask));
            RuntimeCls.RegClass("taskInterceptLevel", typeof (TaskInterceptLevel));
            RuntimeCls.RegClass("simpleTask", typeof (SimpleTask));
        }

        public void InitData(TaskManagerConfig config)
        {
            _transport = config.TaskTransport;
            _allTask = config.TasksConfig;
            if (config.RegisterTypeDict != null)
            {
                foreach (var keyValuePair in config.RegisterTypeDict)
                {
                    RuntimeCls.RegClass(keyValuePair.Key, keyValuePair.Value);
                }
            }
            _record = new TaskRecord(config.TaskProgress);
        }

        public Dictionary<string, bool> GetCompletes()
        {
            return Record.complete;
        }

        public TaskRecord Record
        {
            get { return _record; }
            set { _record = value; }
        }

        public void AddDoingTask(Task task)
        {
            // A task whose id is already started is ignored, so OnStart runs once per id.
            if (_doingList.Any(t => t.Id == task.Id))
            {
                return;
            }
            _doingList.Add(task);
            task.OnStart();
        }

        public void FireTask(string type, MessageData message)
        {
            _filterTask(type, message);
        }

        public void RefreshTask()
        {
            foreach (IDictionary typeAndTaskDic in _allTask)
            {
                _addTaskType(typeAndTaskDic);
            }
        }

        /// <summary>
        /// Task objects from the group's previous list are reused by id, so their state survives a
        /// refresh; only new ids are created and initialised. Completed ids are skipped, and a
        /// class name not registered is logged and skipped.
        /// </summary>
        protected void _addTaskType(IDictionary typeAndTaskDic)
        {
            string type = typeAndTaskDic.GetValue<string>("type");
            List<Task> list = new List<Task>();
            List<Task> current = null;

            if (_visibleTasks.ContainsKey(type))
                current = _visibleTasks[type];

            _visibleTasks[type] = list;

            // Privilege intercepts: any one returning true makes the task visible without running
            // the prevent intercepts.
            ICollection<ITaskIntercept> oPrivilegeIntercepts = typeAndTaskDic.Contains("privilege")
                ? CreateIntercept(typeAndTaskDic.GetValue<string>("privilege"))
                : null;
            // Prevent intercepts: if no privilege passed, any one returning false hides the task.
            ICollection<ITaskIntercept> oPreventIntercepts = typeAndTaskDic.Contains("prevent")
                ? CreateIntercept(typeAndTaskDic.GetValue<string>("prevent"))
                : null;

            List<object> objList = (typeAndTaskDic.GetValue<List<object>>("children"));

            foreach (IDictionary taskDic in objList)
            {
                Task oTask = null;
                string taskId = taskDic.GetValue<string>("id");
                if (Record.complete.ContainsKey(taskId))
                {
                    continue;
                }

                if (current != null)
                    oTask = current.FirstOrDefault(t => taskId == t.Id);

                //如果不存在则创建
                if (oTask == null)
                {
                    if (taskDic.Contains("class"))
                    {
                        string className = taskDic.GetValue<string>("class");
                        oTask = (Task) RuntimeCls.GetClassInstance(className);
                        if (oTask == null)
                        {
                            GameLog.LogError(string.Format("task {0} class: {1} not found", taskId, className));
                            continue;
                        }
                    }
                    else
                    {
                        oTask = new Task();
                    }
                    oTask.Id = taskId;
                    oTask.InitData(taskDic, _record);
                }

                //检验特权条件
                bool isUnclosed = false;
                // Example: privilege [A] and prevent [B]; A true shows the task, A false and B
                // false hides it, A false and B true shows it. With neither list the task is
                // always shown.
                if (oPrivilegeIntercepts != null)
                {
                    foreach (var intercept in oPrivilegeIntercepts)
                    {
                        isUnclosed = intercept.Intercept(oTask);
                        if (isUnclosed)
                        {
                            break;//有一个为真，则任务开启
                        }
                    }
                    
                }
                //检验防范条件
                if (!isUnclosed && oPreventIntercepts != null)
                {
                    foreach (var intercept in oPreventIntercepts)
                    {
                        isUnclosed = !intercept.Intercept(oTask);
                        if (isUnclosed)
                        {
                            break; //有一个为假，则任务关闭
                        }
                    }

                    if(isUnclosed)
                        continue;//禁止啥的，任务还是关闭
                }

                oTask.TaskType = type;
                list.Add(oTask);
            }
            _visibleTasks[type] = list;

            // The intercepts were prepared in CreateIntercept and live only for this group.
            if (oPrivilegeIntercepts != null)
            {
                foreach (var taskIntercept in oPrivilegeIntercepts)
                {
                    taskIntercept.Dispose();
                }
            }
            if (oPreventIntercepts != null)
            {
                foreach (var taskIntercept in oPreventIntercepts)
                {
                    taskIntercept.Dispose();
                }
            }
        }

        /// <summary>
        /// Names are comma-separated; any not registered in RuntimeCls are skipped. Each kept
        /// intercept is prepared before it is returned.
        /// </summary>
        protected ICollection<ITaskIntercept> CreateIntercept(string str)
        {
            ICollection<ITaskIntercept> result = new List<ITaskIntercept>();
            foreach (var name in str.Split(','))
            {
                var intercept = (ITaskIntercept) RuntimeCls.GetClassInstance(name);
                if (intercept != null)
                {
                    intercept.Prepare();
                    result.Add(intercept);
                }
            }

            return result;
        }

        public List<Task> GetVisibleList(string type)
        {
            // Throws KeyNotFoundException for a type that no refresh has produced.
            return _visibleTasks[type];
        }

        public Dictionary<string, List<Task>> GetAllVisibleTask()
        {
            return _visibleTasks;
        }

        public ICollection<Task> GetDoingList()
        {
            return _doingList;
        }

        /// <summary>
        /// Only tasks whose FilterTask returns true are saved, all in one batch; nothing is sent
        /// when none changed.
        /// </summary>
        private void _filterTask(string type, MessageData data)
        {
            bool saveData = false;
            ICollection<Task> saveTasks = new Collection<Task>();
            foreach (Task task in _doingList)
            {
                if (task.FilterTask(type, data))
                {
                    saveData = true;
                    saveTasks.Add(task);
                }
            }

            if (saveData)
            {
                SaveTasks(saveTasks);
            }
        }

        public void SaveTasks(ICollection<Task> tasks)
        {
            // "isNew" is true only when the record held no saved tasks before this batch. Each
            // task's save data is put in both the request and the local record.
            var param = new Dictionary<string, object> {{"isNew", Record.tasks.Count == 0}};
            foreach (var task in tasks)
            {
                param[task.Id] = task.getSaveData();

                Record.tasks[task.Id] = param[task.Id];
            }
            _transport.SaveData(param, new TaskTransportCallBack(callback));
        }

        private void callback(IDictionary param)
        {
        }

        public void SaveTask(Task task)
        {
            SaveTasks(new[] {task});
        }

        /// <summary>
        /// Sends the task id, its CanGetReward value as "isforce" and the group type. When the
        /// transport answers, the task leaves the started list and is marked complete, and the
        /// caller's callback receives the request parameters rather than the transport's data.
        /// </summary>
        public void FetchReward(Task task, TaskTransportCallBack callBack)
        {
            string taskId = task.Id;
            var param = new Dictionary<string, object>
            {
                {"taskId", taskId},
                {"isforce", task.CanGetReward()},
                {"TaskType", task.TaskType}
            };
            _transport.FetchReward(param, new TaskTransportCallBack(a =>
            {
                int index = _doingList.FindIndex(t => t.Id == taskId);
                if (index > -1)
                {
                    _doingList.RemoveAt(index);
                }
                Record.complete[taskId] = true;

                callBack(param);
            }));
        }

        /// <summary>
        /// Takes the task id from the response data, removes that task from the started list if
        /// present and marks it complete.
        /// </summary>
        private void OnFetchRewardComplete(IDictionary data)
        {
            string taskId = data.GetValue<string>("taskId");
            int index = _doingList.FindIndex(t => t.Id == taskId);
            if (index > -1)
            {
                _doingList.RemoveAt(index);
            }
            Record.complete[taskId] = true;
        }
    }
}
