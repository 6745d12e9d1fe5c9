namespace BrateLix.Net
{
    /// <summary>
    /// 游戏模式: NETWORK sends every command to the game server over HTTP; LOCAL answers them in the
    /// program (LocalManager), except the codes NetManager keeps for the server.
    /// </summary>
    public enum GAME_MODEL
    {
        NETWORK,
        LOCAL
    }
}
