using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Another player's profile; uid is the player shown.
    /// </summary>
    public class UserInfoWindow : BaseWindow
    {
        public int uid;
    }
}
