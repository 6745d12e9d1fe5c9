/*
 * Holds task configuration and the player's current tasks, and sends task requests to the server.
 * InitData must run before UpdateTask: it loads task.txt into _taskDic keyed by task_id.
 * UpdateTask copies title, desc and type from the config onto each server task, applies the state
 * rules below, then reorders playerTaskDic by state. GetAllTask, GetTaskAward and ReadTask only
 * send requests and do not change local data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using ProtoBuf;

namespace BrateLix.Scene.Task
{
    /// <summary>
    /// Integer codes compared against TaskVO.type; DIALY is the only one that UpdateTask treats
    /// specially.
    /// </summary>
    public class TaskType
    {
        /// <summary>
        /// 日常任务
        /// </summary>
        public static int DIALY = 1;
        /// <summary>
        /// 历练任务
        /// </summary>
        public static int CHALLENGE = 2;
        /// <summary>
        /// 成就任务
        /// </summary>
        public static int ACHIEVEMENT = 3;
    }
    /// <summary>
    /// Codes for TaskVO.state. Their numeric order matters, because UpdateTask and SortCompare
    /// compare states with &lt; and &gt;.
    /// </summary>
    public class TaskState
    {
        /// <summary>
        /// 任务未领取
        /// </summary>
        public static int TASK_NEW = 0;
        /// <summary>
        /// 任务已领取
        /// </summary>
        public static int TASK_READ = 1;
        /// <summary>
        /// 任务已完成
        /// </summary>
        public static int TASK_FINISH = 2;
        /// <summary>
        /// 奖励已领取
        /// </summary>
        public static int TASK_AWARD = 3;
        /// <summary>
        /// 任务过期
        /// </summary>
        public static int TASK_EXPIRED = 4;
    }
    public class TaskManager : BaseManager {
        private static TaskManager _instance;
        /// <summary>
        /// 我的任务 key id,value taskvo
        /// </summary>
        public Dictionary<int, TaskVO> playerTaskDic = new Dictionary<int,TaskVO>();

        /// <summary>
        /// 配置表 key task_id value taskvo
        /// </summary>
        private Dictionary<int, TaskVO> _taskDic = new Dictionary<int,TaskVO>();

        public static TaskManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TaskManager();
                }
                return _instance;
            }
        }

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("task.txt"))
            {
                _taskDic = Serializer.Deserialize<Dictionary<int, TaskVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// 任务配置表
        /// </summary>
        public Dictionary<int, TaskVO> TaskDic
        {
            get
            {
                return _taskDic;
            }
        }

        public TaskVO GetTaskVO(int task_id)
        {
            if (_taskDic.ContainsKey(task_id))
            {
                return _taskDic[task_id];
            }
            return null;
        }

        /// <summary>
        /// 刷新我的任务
        /// </summary>
        /// <param name="list"></param>
        public void UpdateTask(List<TaskVO> list)
        {
            // Throws if list is null. Tasks whose task_id is not in the config are skipped. The
            // incoming objects are modified and stored as they are.
            foreach (TaskVO task in list)
            {
                if (_taskDic.ContainsKey(task.task_id))
                {
                    task.title = _taskDic[task.task_id].title;
                    task.desc = _taskDic[task.task_id].desc;
                    task.type = _taskDic[task.task_id].type;
                    // A new daily task is promoted to read locally before it is stored.
                    if (task.type == TaskType.DIALY && task.state == TaskState.TASK_NEW)
                    {
                        task.state = TaskState.TASK_READ;
                    }
                    
                    // Example: a task already held that arrives with state 3 (award taken) or 4
                    // (expired) is removed; with state 0 to 2 it replaces the stored one. A task
                    // not yet held is added only with state 0 to 2, so awarded or expired tasks
                    // never enter.
                    if (playerTaskDic.ContainsKey(task.id))
                    {
                        if (task.state > TaskState.TASK_FINISH)
                        {
                            playerTaskDic.Remove(task.id);
                        }
                        else
                        {
                            playerTaskDic[task.id] = task;
                        }
                    }
                    else
                    {
                        if (task.state < TaskState.TASK_AWARD)
                        {
                            playerTaskDic.Add(task.id, task);
                        }
                    }

                }
                
            }
            ReSetTaskOrder();
        }
        /// <summary>
        /// 重排我的任务顺序，按状态，
        /// </summary>
        private void ReSetTaskOrder()
        {
            // Rebuilds playerTaskDic by re-adding its entries in sorted order.
            List<TaskVO> taskList = new List<TaskVO>();
            foreach (TaskVO item in playerTaskDic.Values)
            {
                taskList.Add(item);
            }
            taskList.Sort(SortCompare);
            playerTaskDic.Clear();
            foreach (TaskVO item in taskList)
            {
                playerTaskDic.Add(item.id, item);
            }
        }
        /// <summary>
        /// Higher state comes first, then lower id. For example, a finished task (state 2) comes
        /// before a read one (state 1), and read tasks with ids 4 and 9 come out as 4 then 9. Equal
        /// state and id return 0.
        /// </summary>
        private static int SortCompare(TaskVO taskVO1, TaskVO taskVO2)
        {
            int resuslt = 1;
            if (taskVO1.state > taskVO2.state)
            {
                resuslt = -1;
            }
            else if (taskVO1.state == taskVO2.state && taskVO1.id < taskVO2.id)
            {
                resuslt= -1;
            }
            else if (taskVO1.state == taskVO2.state && taskVO1.id == taskVO2.id)
            {
                resuslt = 0;
            }
            return resuslt;
        }
        /// <summary>
        /// 打开任务界面请求所有我的任务
        /// </summary>
        public void GetAllTask()
        {
            // Sends the request with no payload.
            SendDataToServer(15607);
        }
        /// <summary>
        /// 获取任务奖励
        /// </summary>
        /// <param name="task_id"></param>
        public void GetTaskAward(int task_id)
        {
            // Only task_id is sent; playerTaskDic is not changed here.
            CCMD15608 cmd = new CCMD15608();
            cmd.task_id = task_id;
            SendDataToServer(15608, cmd);
        }

        /// <summary>
        /// 阅读日常任务,只阅读一个任务时把它包装成list传过去
        /// </summary>
        /// <param name="task_id">任务list</param>
        public void ReadTask(List<int> task_id)
        {
            // The id list is sent as given, with no checks.
            CCMD15609 cmd = new CCMD15609();
            cmd.task_ids = task_id;
            SendDataToServer(15609, cmd);
        }
    }

    /// <summary>
    /// Only task_id through condition carry ProtoMember tags, so config deserialization leaves id,
    /// num, total_num and state at their defaults; UpdateTask reads id and state from the records
    /// it receives.
    /// </summary>
    [ProtoContract]
    public class TaskVO
    {
        /// <summary>
        /// 服务端同一任务，多个玩家发布时不能唯一标示，需做个映射，id做key
        /// </summary>
        public int id;
        /// <summary>
        /// 任务id
        /// </summary>
        [ProtoMember(1)]
        public int task_id;
        /// <summary>
        /// 类型（1 每日任务 2 挑战任务 3 成就任务）
        /// </summary>
        [ProtoMember(2)]
        public int type;
        /// <summary>
        /// 标题
        /// </summary>
        [ProtoMember(3)]
        public string title;
        /// <summary>
        /// 描述
        /// </summary>
        [ProtoMember(4)]
        public string desc;
        /// <summary>
        /// 奖励
        /// </summary>
        [ProtoMember(5)]
        public string award;
        /// <summary>
        /// 前置任务
        /// </summary>
        [ProtoMember(6)]
        public int beforetask;
        /// <summary>
        /// 完成任务条件
        /// </summary>
        [ProtoMember(7)]
        public string condition;
        /// <summary>
        /// 当前完成任务条件次数
        /// </summary>
        public int num;
        /// <summary>
        /// 任务完成条件次数
        /// </summary>
        public int total_num;
        /// <summary>
        /// 任务状态(0 未领取 1 已读 2 完成 3 已领奖 4 过期)
        /// </summary>
        public int state;

    }
}
