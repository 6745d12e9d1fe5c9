using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.LiBao;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 礼包窗口: shows one gift pack (ShopManager.ShowLiBaoWin).
	/// </summary>
	public class LiBaoBaseWin : BaseWindow
	{
		protected LiBaoVO liBaoVO;

		public void SetData(LiBaoVO vo)
		{
			liBaoVO = vo;
		}
	}
}
