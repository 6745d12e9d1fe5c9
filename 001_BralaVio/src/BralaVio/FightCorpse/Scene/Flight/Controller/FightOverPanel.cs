using BrateLix.HUD.Windows;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.Scene.Flight.Controller
{
    /// <summary>
    /// 结算面板: shows the player's level, exp and gold after the fight's result (15305).
    /// </summary>
    public class FightOverPanel : BaseWindow
    {
        public UILabel labLevel;
        public UILabel labExp;
        public UILabel labGold;

        public void SumMethod(SCMD15305 data)
        {
            if (data.playerInfo == null)
            {
                return;
            }
            labLevel.text = data.playerInfo.level.ToString();
            labExp.text = data.playerInfo.exp + "/" + data.playerInfo.maxExp;
            labGold.text = data.playerInfo.gold.ToString();
        }
    }
}
