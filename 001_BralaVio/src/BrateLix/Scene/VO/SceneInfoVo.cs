namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 场景信息: the scene being entered; resId is the name of the Unity level to load.
	/// </summary>
	public class SceneInfoVo
	{
		public int id;
		public int cityId;
		public string resId;
		public int type;
	}
}
