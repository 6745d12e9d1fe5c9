// Stand-in of the game's HTTP server: one chat line or notice as it was sent (15501).
public class ChatMessage
{
    public int id;
    public int uid;
    public string nickname;
    public int type;
    public string content;
    public long time;
    public string goodsinfo;
}
