namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 弹框类型: OKAndCancel shows a cancel button beside OK.
    /// </summary>
    public enum AlertMessageType
    {
        TIP,
        OK,
        OKAndCancel
    }
}
