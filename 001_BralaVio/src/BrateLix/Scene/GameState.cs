namespace BrateLix.Scene
{
    /// <summary>
    /// 游戏状态: NONE until the first scene entry reply, then ENTER_SENCE.
    /// </summary>
    public enum GameState
    {
        NONE,
        ENTER_SENCE
    }
}
