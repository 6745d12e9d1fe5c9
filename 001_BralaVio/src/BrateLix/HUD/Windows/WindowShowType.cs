namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 窗口显示方式
    /// </summary>
    public enum WindowShowType
    {
        SHOW
    }
}
