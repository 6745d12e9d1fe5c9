namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 同屏NPC信息
	/// </summary>
	public class NPCVo
	{
		public int typeId;
	}
}
