namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 服务器信息: state 1 open, 2 full; isnew 1 marks a new server.
	/// </summary>
	public class ServerInfoVo
	{
		public int id;
		public string name;
		public int state;
		public int isnew;
	}
}
