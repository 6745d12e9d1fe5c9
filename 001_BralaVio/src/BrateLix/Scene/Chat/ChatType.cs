namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// Chat channel of a message (ChatVo.type).
    /// </summary>
    public enum ChatType
    {
        world,
        notice,
    }
}
