namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 按钮动作: the fire button is held, a skill button is clicked.
    /// </summary>
    public enum ACTION_TYPE
    {
        FIRE,
        SKILL
    }
}
