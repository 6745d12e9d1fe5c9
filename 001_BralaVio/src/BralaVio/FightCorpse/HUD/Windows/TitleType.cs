namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 标题栏显示的数值: what a window shows in the main info bar's title (BaseWindow.mTitleInfo).
    /// </summary>
    public enum TitleType
    {
        None,
        Gold,
        Cash,
        Love,
        Power,
        ArenaScore,
        Hounor,
        FriendNum
    }
}
