using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 选择服务器
	/// </summary>
	public delegate void OnServerSelDelegate(ServerInfoVo server);
}
