namespace BralaVio.FightCorpse.Scene.Effect
{
    /// <summary>
    /// 玩家输入: the input a skill locks while it plays.
    /// </summary>
    public enum InputType
    {
        MOVE
    }
}
