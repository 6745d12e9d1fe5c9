namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 怪物技能: a monster's skill and its level.
	/// </summary>
	public class MstSkillVO
	{
		public int id;
		public int level;
	}
}
