namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 宝箱掉落: a chest of the entered map; code is the server's key for opening it and itemStr
	/// the '|'-separated ids of the items it holds.
	/// </summary>
	public class TDropVO
	{
		public string code;
		public int drop_id;
		public string itemStr;
	}
}
