namespace BrateLix.Scene.Chat.Model.Vo
{
    /// <summary>
    /// Chat transfer record. Its time is an int, whereas ChatString keeps a float recivTime.
    /// </summary>
    public class ChatVo
    {
        public int id;
        public int uid;     //传递的UID
        public string nickname; //接收方的昵称
        public int type;    //频道ID
        public string content;  //内容        聊天传递的消息
        public int time;    //时间
        public string goodsinfo;    //物品        动态表情中的聊天宠物内容
    }
}
