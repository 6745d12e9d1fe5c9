namespace BrateLix.Net.Command
{
	/// <summary>
	/// 玩家召唤: a monster of type a_id and level summoned at (a_x, a_y).
	/// </summary>
	public class SCMD20022 : BaseCommand
	{
		public int a_id;
		public int level;
		public int a_x;
		public int a_y;
	}
}
