namespace BrateLix.Scene.Chat.Model.Vo
{
    /// <summary>
    /// One chat line as held in ChatMessageModel.messageCache, with the sender's profile stored
    /// beside the text.
    /// </summary>
    public class ChatString
    {
		public int channelType;//频道类型
        public int id;//ID
        public string name;//名称
        public int career;//职业
        public int realm;	//国家
		public int sex;	//性别
		public int vip;	//VIP
        public int state;
        public string content;//内容
        public string color;//颜色
        public int systemType;//系统类型
        public int type;//类型

        public float recivTime;		//收获私聊消息时间
    }
}
