/*
 * Keeps the player's friend state: friends and applications in dictionaries keyed by player_id,
 * plus a recommendation list. Requests go out through GetUserList and ApplyAddFriend.
 * OnReceiveServerData takes commands 15600 to 15602 as SCMD15600 and routes them by type. Friend
 * updates are merged according to each entry's state, and the friend dictionary is then rebuilt in
 * level order.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Friend
{
    /// <summary>
    /// 好友管理类
    /// </summary>
    public class FriendManager:BaseManager
    {
        public static float followDistance = 2.0f;//跟随距离
        private static FriendManager _instance;
        public Dictionary<int, FriendVO> friendList = new Dictionary<int, FriendVO>();//好友列表
        public Dictionary<int, FriendVO> applyList = new Dictionary<int, FriendVO>();//申请列表
        public List<FriendVO> recommList = new List<FriendVO>();//推荐列表
        public FriendVO fightFriendVO;//搭档
        private PlayerBaseVo _otherPlayerBaseVO;
        public static int FRIEND_MAX_COUNT = 50;//好友总数
        public PlayerBaseVo OtherPlayerBaseVO
        {
            get
            {
                return _otherPlayerBaseVO;
            }
            set
            {
                _otherPlayerBaseVO = value;
            }
        }

        public static FriendManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FriendManager();
                }
                return _instance;
            }
        }

        public override void OnStartGame()
        {
            base.OnStartGame();
        }

        /// <summary>
        /// 接收服务器数据
        /// </summary>
        /// <param name="cmd">数据类型</param>
        /// <param name="data">数据</param>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Commands 15601 and 15602 are also cast to SCMD15600; a payload of any other type
            // would throw InvalidCastException here.
            switch (cmd)
            {
                case CMD.CMD_15600:
                case CMD.CMD_15601:
                case CMD.CMD_15602:
                    OnServerCallBack((SCMD15600)data);
                    break;
            }
        }

        private void OnServerCallBack(SCMD15600 data)
        {
            // Only FRIEND_LIST and RECOMM_LIST are handled. SEARCH_LIST and APPLY_LIST replies
            // fall through with no effect, and this method never touches applyList.
            if (data.type == FriendDataType.FRIEND_LIST)
            {
                UpdateFriendList(data.userList);
            }
            else if(data.type == FriendDataType.RECOMM_LIST)
            {
                // Replaces the reference instead of merging, so recommList becomes the command's
                // own list object.
                recommList = data.userList;
            }
        }

        /// <summary>
        /// 更新好友列表
        /// </summary>
        /// <param name="list"></param>
        public void UpdateFriendList(List<FriendVO> list)
        {
            // State 0 on a new id adds it, and state 1 removes the id whether or not it is
            // present. Every other case overwrites the entry: an existing id with state 0 is
            // replaced, and an absent id with state 2 is inserted.
            foreach (FriendVO friend in list)
            {
                //无该ID 且状态为添加
                if (!friendList.ContainsKey(friend.player_id) && friend.state == 0)
                {
                    friendList.Add(friend.player_id, friend);
                }
                    //有该ID且状态为删除
                else if (friend.state == 1)
                {
                    friendList.Remove(friend.player_id);
                }
                else
                {
                    friendList[friend.player_id] = friend;
                }
            }
            // Runs after every batch, including an empty one.
            ReSetFriendVOrder();
        }

        /// <summary>
        /// 重新排序
        /// </summary>
        private void ReSetFriendVOrder()
        {
            // A Dictionary cannot be sorted, so its values are copied out, sorted, and put back
            // after Clear. The resulting order depends on the dictionary enumerating entries in
            // the order they were added.
            List<FriendVO> ary = new List<FriendVO>();
            foreach (FriendVO vo in friendList.Values)
            {
                ary.Add(vo);
            }
            // List.Sort is not stable, so friends with equal level may come out in any order.
            ary.Sort(SortCompare);
            friendList.Clear();
            foreach (FriendVO vo in ary)
            {
                friendList.Add(vo.player_id, vo);
            }
        }

        /// <summary>
        /// 排序比较函数
        /// </summary>
        /// <param name="friendVO1"></param>
        /// <param name="friendVO2"></param>
        /// <returns></returns>
        private static int SortCompare(FriendVO friendVO1, FriendVO friendVO2)
        {
            // Orders by level, highest first. Level 5 against 3 gives -1, 3 against 5 gives 1, and
            // equal levels give 0.
            int bigger = 1;
            if (friendVO1.level > friendVO2.level)
            {
                bigger = -1;
            }
            else if (friendVO1.level == friendVO2.level)
            {
                bigger = 0;
            }
            return bigger;
        }

        /// <summary>
        /// OnReceiveServerData never calls this method. Unlike the friend list, the dictionary is
        /// not re-sorted afterwards.
        /// </summary>
        public void UpdateFriendApplyList(List<FriendVO> list)
        {
            foreach (FriendVO friend in list)
            {
                // A new id is added unless its state is 1 or 2. Ids already in the list are
                // removed on those states.
                if (!applyList.ContainsKey(friend.player_id) && friend.state != 1 && friend.state != 2)
                {
                    applyList.Add(friend.player_id, friend);
                }
                else if (friend.state == 1 || friend.state == 2)
                {
                    applyList.Remove(friend.player_id);
                }
                else
                {
                    // Reached for an existing id whose state is neither 1 nor 2; the new object
                    // replaces the stored one.
                    applyList[friend.player_id] = friend;
                }
            }
        } 

        /// <summary>
        /// Sends the list type under command 15600. A reply with that command is routed to
        /// OnServerCallBack, where FRIEND_LIST merges and RECOMM_LIST replaces.
        /// </summary>
        public void GetUserList(int type)
        {
            CCMD15600 cmd = new CCMD15600();
            cmd.type = type;
            SendDataToServer(CMD.CMD_15600, cmd);
        }
        
        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="uid"></param>
        public void ApplyAddFriend(int uid)
        {
            // Sends only the target uid under 15602; this method changes neither friendList nor
            // applyList.
            CCMD15602 cmd = new CCMD15602();
            cmd.uid = uid;
            SendDataToServer(CMD.CMD_15602, cmd);
        }
    }
}
