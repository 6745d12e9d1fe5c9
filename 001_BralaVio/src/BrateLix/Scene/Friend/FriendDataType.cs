/*
 * Integer codes for friend list kinds, compared against SCMD15600.type in FriendManager.
 */
namespace BrateLix.Scene.Friend
{
    public class FriendDataType
    {
        public const int FRIEND_LIST = 0;//好友列表
        public const int SEARCH_LIST = 1;//搜索列表
        public const int APPLY_LIST = 2;//申请列表
        public const int RECOMM_LIST = 3;//推荐列表
    }
}
