namespace BrateLix.Scene.VO.Fight
{
	/// <summary>
	/// 受击: one character hit by an attack; hurt is the hp it loses.
	/// </summary>
	public class HitedVo
	{
		public int id;
		public int hurt;
	}
}
